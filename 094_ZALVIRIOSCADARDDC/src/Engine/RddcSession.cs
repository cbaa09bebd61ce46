/*
 * Tracks whether the session with the peer is running. Start sets the flag. Stop clears it only
 * once, and on a local stop it also drops the PubSub subscription if there is one. Stop then
 * clears the monitor's remote host name, all under one lock.
 */
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    public class RddcSession : IRddcSession
    {
        private readonly IContainer _container;
        private bool _running;

        public int SubscribedId { get; set; }

        public bool Running => _running;
        private readonly object _lockObj = new object();

        public RddcSession(IContainer container)
        {
            _container = container;
        }

        public void Start()
        {
            _container.Monitor.Record($"RddcSession Start");
            lock (_lockObj)
            {
                _running = true;
            }
        }

        public void Stop(bool fromLocal)
        {
            _container.Monitor.Record($"RddcSession Stop");
            lock (_lockObj)
            {
                // A repeated Stop returns here, so the unsubscribe and the host name reset happen
                // only once.
                if (!_running)
                    return;

                _running = false;
                // The non-short-circuit & evaluates both operands. For example, SubscribedId 5
                // with a local stop unsubscribes, while a stop from the peer keeps the
                // subscription.
                if (SubscribedId > 0 & fromLocal)
                    _container.Project.PubSubManager.UnSubscribe(this.SubscribedId);
                _container.Monitor.RemoteHostName = null;
            }
        }
    }
}
