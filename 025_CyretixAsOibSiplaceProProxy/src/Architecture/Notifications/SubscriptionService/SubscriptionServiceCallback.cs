/*
 * Receives server notifications about subscribed associations, objects, properties, swaps and
 * moves, and passes each one to the owning session's SubscriptionService. Every handler follows
 * the same path: it logs the incoming contract data, finds the Session from the SessionId inside
 * the args, and maps the contract identity to a proxy Identity through that session's
 * IdentityCache. It then wraps everything in the proxy-side args type of the same name and
 * enqueues it with EnquePacket. The plain, Local and Remote groups differ only in the two flags
 * passed to the args constructor: (false, true), (true, false) and (false, false). The class has
 * no fields and is PerCall, so every shared state lives in the session, and any exception is
 * logged at FastCritical and swallowed.
 */
using System;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
    /// <summary>
    /// SubscriptionServiceCallback class, used for receiving callbacks from the server.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    internal class SubscriptionServiceCallback : ISubscriptionServiceCallback
    {
        #region ISubscriptionServiceCallback Members
        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedAssociationDelete(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationDeleteArgs args)
        {
            // The try covers the whole handler, so any failure, including a session lookup that
            // yields nothing usable, is logged and the call returns normally instead of faulting
            // back through the callback channel; in that case nothing is enqueued.
            try
            {
                // Logged before the session is resolved, so a notification's identifiers still
                // reach the log when a later step throws.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationDelete(): AssociationId:{0}, SubObjectID:{1}", args.AssociationId, args.SubObjectID);
                // SessionId is read through the base UpdateEventArgs type. The session supplies
                // both the identity cache and the subscription service, so it must be resolved
                // first. If no session comes back, dereferencing it on the next line throws and
                // ends in the catch.
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                // Turns the contract identity into the session's proxy Identity. As the name
                // GetOrCreate says, an identity not yet cached still yields one, so the packet
                // carries a proxy-side identity rather than the raw contract value.
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // The unqualified AssociationDeleteArgs resolves to the proxy-side type of this
                // namespace, not to the contract type spelled out in full in the parameter. It
                // bundles the session, the original contract args and the resolved identity. The
                // flag pair (false, true) marks the plain callback path.
                AssociationDeleteArgs newArgs = new AssociationDeleteArgs(session, args, false, true, proxyIdentity);
                // Hands the wrapped packet to the session's SubscriptionService; this callback
                // does no further work on the notification itself.
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                // Swallowing the exception keeps a fault from going back to the server; the only
                // trace of the dropped notification is this entry, with the exception attached.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationDelete(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedAssociationUpdate(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationUpdate(): AssociationId:{0}, SubObjectID:{1}", args.AssociationId, args.OID);
                // The session is chosen from the id carried by each notification, because a
                // PerCall instance is created fresh for every call and holds no session of its
                // own.
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // The contract args are passed through whole rather than field by field. With
                // (false, true) this update takes the same plain callback route as the other five
                // methods in this region.
                AssociationUpdateArgs newArgs = new AssociationUpdateArgs(session, args, false, true, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                // As in every handler here, the log text names the method, which is the only way
                // to tell from the log which of the eighteen entry points dropped a packet.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationUpdate(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedObjectUpdate(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.ObjectUpdateArgs args)
        {
            try
            {
                // Only ObjectType is logged for object updates, while the other handlers also log
                // object or association ids.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedObjectUpdate(): ObjectType:{0}", args.ObjectType);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                // If args.Identity cannot be mapped, the exception skips the enqueue as well, so
                // the object update is lost except for the log entry.
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // The proxy args need the session and identity found above, so this construction
                // cannot move ahead of those lookups.
                ObjectUpdateArgs newArgs = new ObjectUpdateArgs(session, args, false, true, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedObjectUpdate(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedPropertyUpdate(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.PropertyUpdateArgs args)
        {
            try
            {
                // PropertyId, OID and the new Value are all logged, so the log alone shows which
                // property of which object changed to what.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedPropertyUpdate(): PropertyId:{0}, OID:{1}, Value:{2}", args.PropertyId, args.OID, args.Value);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Property changes reach the session's SubscriptionService through the same
                // EnquePacket call as object and association changes; the proxy args type is what
                // tells the kinds apart.
                PropertyUpdateArgs newArgs = new PropertyUpdateArgs(session, args, false, true, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedPropertyUpdate(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedSwapUpdate(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.SwapUpdateArgs args)
        {
            try
            {
                // A swap involves two objects, OID1 and OID2, and both are logged, but only the
                // single identity in args.Identity is resolved below.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedSwapUpdate(): ObjectType:{0}, OID1:{1}, OID2:{2}", args.ObjectType, args.OID1, args.OID2);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Both OIDs travel inside the wrapped contract args, so the proxy SwapUpdateArgs
                // gets them from there rather than as separate constructor arguments.
                SwapUpdateArgs newArgs = new SwapUpdateArgs(session, args, false, true, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedSwapUpdate(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedMoveUpdate(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.MoveUpdateArgs args)
        {
            try
            {
                // For moves, KeyTo is logged next to the OID and the ObjectType.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedMoveUpdate(): ObjectType:{0}, OID:{1}, KeyTo:{2}", args.ObjectType, args.OID, args.KeyTo);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // The move is enqueued with the same (false, true) flags as every other method in
                // the plain callback region.
                MoveUpdateArgs newArgs = new MoveUpdateArgs(session, args, false, true, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedMoveUpdate(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }
        #endregion

        #region ISubscriptionServiceLocal Members
        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedAssociationDeleteLocal(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationDeleteArgs args)
        {
            try
            {
                // The Local handlers repeat the plain ones step for step; only the method name in
                // the log text and the flags below differ.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationDeleteLocal(): AssociationId:{0}, SubObjectID:{1}", args.AssociationId, args.SubObjectID);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Local variants pass (true, false), the reverse of the plain callbacks. Swapping
                // or copying these flags by mistake would send the packet down the wrong path
                // without any error.
                AssociationDeleteArgs newArgs = new AssociationDeleteArgs(session, args, true, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                // The Local handlers catch exceptions in the same way, so a failed local
                // notification is likewise not retried.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationDeleteLocal(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedAssociationUpdateLocal(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationUpdateLocal(): AssociationId:{0}, SubObjectID:{1}", args.AssociationId, args.OID);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // (true, false) again: any new Local handler must keep this pair so its packets
                // match the other Local entries.
                AssociationUpdateArgs newArgs = new AssociationUpdateArgs(session, args, true, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationUpdateLocal(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedObjectUpdateLocal(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.ObjectUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedObjectUpdateLocal(): ObjectType:{0}", args.ObjectType);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Same wrapping as SubscribedObjectUpdate except for the flag pair, which is what
                // tells the two apart once the packet is enqueued.
                ObjectUpdateArgs newArgs = new ObjectUpdateArgs(session, args, true, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedObjectUpdateLocal(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedPropertyUpdateLocal(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.PropertyUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedPropertyUpdateLocal(): PropertyId:{0}, OID:{1}, Value:{2}", args.PropertyId, args.OID, args.Value);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Local property updates keep the contract args intact inside the proxy args, just
                // as the plain path does.
                PropertyUpdateArgs newArgs = new PropertyUpdateArgs(session, args, true, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedPropertyUpdateLocal(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedSwapUpdateLocal(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.SwapUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedSwapUpdateLocal(): ObjectType:{0}, OID1:{1}, OID2:{2}", args.ObjectType, args.OID1, args.OID2);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Local swaps use the same (true, false) pair as every other method in this
                // region.
                SwapUpdateArgs newArgs = new SwapUpdateArgs(session, args, true, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedSwapUpdateLocal(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedMoveUpdateLocal(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.MoveUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedMoveUpdateLocal(): ObjectType:{0}, OID:{1}, KeyTo:{2}", args.ObjectType, args.OID, args.KeyTo);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // The last Local handler; all six in this region share the (true, false) pair.
                MoveUpdateArgs newArgs = new MoveUpdateArgs(session, args, true, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedMoveUpdateLocal(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }
        #endregion

        #region ISubscriptionServiceRemote Members
        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedAssociationDeleteRemote(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationDeleteArgs args)
        {
            try
            {
                // The Remote handlers are again the plain ones with different flags; the log
                // prefix still names ISubscriptionServiceCallback even though this region
                // implements the Remote members.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationDeleteRemote(): AssociationId:{0}, SubObjectID:{1}", args.AssociationId, args.SubObjectID);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Remote variants clear both flags, (false, false), which is the third combination
                // besides plain (false, true) and Local (true, false).
                AssociationDeleteArgs newArgs = new AssociationDeleteArgs(session, args, false, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationDeleteRemote(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedAssociationUpdateRemote(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationUpdateRemote(): AssociationId:{0}, SubObjectID:{1}", args.AssociationId, args.OID);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // (false, false) for a remote association update, matching the other Remote
                // entries.
                AssociationUpdateArgs newArgs = new AssociationUpdateArgs(session, args, false, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedAssociationUpdateRemote(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedObjectUpdateRemote(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.ObjectUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedObjectUpdateRemote(): ObjectType:{0}", args.ObjectType);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // A remote object update is wrapped and enqueued like the plain and Local ones;
                // only the cleared flags set it apart.
                ObjectUpdateArgs newArgs = new ObjectUpdateArgs(session, args, false, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedObjectUpdateRemote(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedPropertyUpdateRemote(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.PropertyUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedPropertyUpdateRemote(): PropertyId:{0}, OID:{1}, Value:{2}", args.PropertyId, args.OID, args.Value);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Remote property updates also pass both flags as false.
                PropertyUpdateArgs newArgs = new PropertyUpdateArgs(session, args, false, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedPropertyUpdateRemote(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedSwapUpdateRemote(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.SwapUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedSwapUpdateRemote(): ObjectType:{0}, OID1:{1}, OID2:{2}", args.ObjectType, args.OID1, args.OID2);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // Remote swaps follow the same (false, false) rule.
                SwapUpdateArgs newArgs = new SwapUpdateArgs(session, args, false, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedSwapUpdateRemote(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }

        /// <summary>
        /// ISubscriptionServiceCallback Interface Function, forwarding a subscription.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SubscribedMoveUpdateRemote(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.MoveUpdateArgs args)
        {
            try
            {
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedMoveUpdateRemote(): ObjectType:{0}, OID:{1}, KeyTo:{2}", args.ObjectType, args.OID, args.KeyTo);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
                SubscriptionService svc = session.SubscriptionService;

                // The last Remote handler; all six methods in this region pass (false, false).
                MoveUpdateArgs newArgs = new MoveUpdateArgs(session, args, false, false, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                // As elsewhere, a failure here is swallowed after logging, so the server never
                // sees that this remote move was dropped.
                Logger.DoLog("ISubscriptionServiceCallback:SubscribedMoveUpdateRemote(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }
        #endregion
    }
}
