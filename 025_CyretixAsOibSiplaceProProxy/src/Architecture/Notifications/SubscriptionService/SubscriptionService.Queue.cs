using System;
using System.Collections.Generic;
using System.Threading;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
    /// <summary>
    /// Packets from the subscription callback are queued and fired off the WCF callback thread, in arrival order.
    /// A packet marked for the general event fires the plain event, otherwise the Local or Remote one.
    /// </summary>
    public partial class SubscriptionService
    {
        private readonly Queue<UpdateEventArgs> _packets = new Queue<UpdateEventArgs>();
        private bool _bDelivering;

        internal void EnquePacket(UpdateEventArgs packet)
        {
            lock (_packets)
            {
                _packets.Enqueue(packet);
                if (_bDelivering)
                    return;
                _bDelivering = true;
            }
            ThreadPool.QueueUserWorkItem(state => DeliverPackets());
        }

        private void DeliverPackets()
        {
            while (true)
            {
                UpdateEventArgs packet;
                lock (_packets)
                {
                    if (_packets.Count == 0)
                    {
                        _bDelivering = false;
                        return;
                    }
                    packet = _packets.Dequeue();
                }
                try
                {
                    Deliver(packet);
                }
                catch (Exception ex)
                {
                    Logger.DoLog(Logger.LogLevel.Warn, "SubscriptionService: delivering {0} got exception: {1}", packet, ex);
                }
            }
        }

        private void Deliver(UpdateEventArgs packet)
        {
            bool general = packet.TriggeredByGeneralEvent;
            bool local = packet.Local;
            if (packet is AssociationDeleteArgs)
                FireSubscribedAssociationDelete((AssociationDeleteArgs)packet, general ? SubscribedAssociationDelete : local ? SubscribedAssociationDeleteLocal : SubscribedAssociationDeleteRemote);
            else if (packet is AssociationUpdateArgs)
                FireSubscribedAssociationUpdate((AssociationUpdateArgs)packet, general ? SubscribedAssociationUpdate : local ? SubscribedAssociationUpdateLocal : SubscribedAssociationUpdateRemote);
            else if (packet is ObjectUpdateArgs)
                FireSubscribedObjectUpdate((ObjectUpdateArgs)packet, general ? SubscribedObjectUpdate : local ? SubscribedObjectUpdateLocal : SubscribedObjectUpdateRemote);
            else if (packet is PropertyUpdateArgs)
                FireSubscribedPropertyUpdate((PropertyUpdateArgs)packet, general ? SubscribedPropertyUpdate : local ? SubscribedPropertyUpdateLocal : SubscribedPropertyUpdateRemote);
            else if (packet is SwapUpdateArgs)
                FireSubscribedSwapUpdate((SwapUpdateArgs)packet, general ? SubscribedSwapUpdate : local ? SubscribedSwapUpdateLocal : SubscribedSwapUpdateRemote);
            else if (packet is MoveUpdateArgs)
                FireSubscribedMoveUpdate((MoveUpdateArgs)packet, general ? SubscribedMoveUpdate : local ? SubscribedMoveUpdateLocal : SubscribedMoveUpdateRemote);
        }
    }
}
