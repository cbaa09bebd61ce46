/*
 * Picks and applies this host's role after the link to the peer has dropped. Start takes LOCK_1 as
 * a local-only lock, does nothing more if the client has reconnected, otherwise chooses a role
 * with CheckState and starts the service manager in it. A finally block releases the lock and ends
 * the sentinel. Stop sets a flag that is checked before the lock attempt and before StartAs, and
 * it cancels a reachability probe that is still running.
 */
using System;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    class PassiveSwitchSentinel : ISentinel, IController
    {
        private readonly ServiceManager _serviceManager;
        private readonly IContainer _container;
        private TimerCallback _internalCallback;
        private Action _beforeStart;
        private bool _ended;
        private readonly bool _fromLocal;
        private readonly IClientGrub _clientGrub;
        private bool _stopped;

        public PassiveSwitchSentinel(object serviceManager, IClientGrub client, IContainer container,
            bool fromLocal,
            TimerCallback timerCallback, Action beforeStart)
        {
            _serviceManager = serviceManager as ServiceManager;
            _clientGrub = client;
            _container = container;
            _beforeStart = beforeStart;
            _fromLocal = fromLocal;
            _internalCallback = state =>
            {
                _ended = true;
                timerCallback?.Invoke(null);
            };
        }

        public void Start()
        {
            _beforeStart?.Invoke();
            _container.Monitor.Record("PassiveSwitchSentinel Start");
            // If Stop ran first, Start returns here without calling the end callback.
            if (!_stopped)
            {
                // For this sentinel kind, RddcLock registers the lock locally and never asks the
                // peer, so it works while the link is down.
                if (!_container.RddcLock.TryAcquireLock("LOCK_1", true, Sentinel.PassiveSwitchSentinel))
                {
                    _container.Monitor.Record($"PassiveSwitchSentinel Start 1 return");
                    _internalCallback(null);
                    return;
                }

                try
                {
                    // Returning inside try still runs the finally block, so the lock is released
                    // and the sentinel is marked ended.
                    if (_clientGrub.IsConnected())
                        return;

                    var state = CheckState();
                    _container.Monitor.Record($"{nameof(PassiveSwitchSentinel)} Start:{state} fromLocal:{_fromLocal}");
                    // Checked again because CheckState can block on the network probe while Stop
                    // is called.
                    if (!_stopped)
                        _serviceManager.StartAs(state, false);
                }
                finally
                {
                    // RddcLock does not send this release to the peer, because the lock was taken
                    // by a PassiveSwitchSentinel.
                    _container.RddcLock.ReleaseLock("LOCK_1", true);
                    _internalCallback(null);
                }
            }
        }

        /// <summary>
        /// Kept in a field only so that Stop can cancel a probe that is still blocking.
        /// </summary>
        private ITestHostReachabledCommand _testHostReachabledCommand;

        /// <summary>
        /// Example: triggered locally with two primaries disallowed and the project in Standby, the
        /// probe result decides between Primary and Standby. If the project is already Primary it
        /// stays Primary and no probe runs.
        /// </summary>
        private ProjectState CheckState()
        {
            var state = _container.Project.State;
            // A local trigger with two primaries disallowed goes Primary only if the first remote
            // IP answers the reachability test, otherwise Standby. Any other case goes Primary.
            if (_fromLocal)
            {
                if (_container.Settings.ProvidedServices.CanTwoPrimaryServices)
                {
                    state = ProjectState.Primary;
                }
                else
                {
                    if (state != ProjectState.Primary)
                    {
                        var ip = _container.Settings.Communication.Remote.IPs.FirstOrDefault();
                        _testHostReachabledCommand = _container.CreateTestHostReachabledCommand(ip, 10000);
                        state = _testHostReachabledCommand.Execute()
                            ? ProjectState.Primary
                            : ProjectState.Standby;
                    }
                }
            }
            else
            {
                state = ProjectState.Primary;
            }

            return state;
        }

        public void Stop()
        {
            _stopped = true;
            _testHostReachabledCommand?.Cancel();
            _container.Monitor.Record("PassiveSwitchSentinel Stop");
        }

        public bool CanExecute()
        {
            // Example: if not ended and the client is disconnected, this returns true. Once the
            // link is back it returns false.
            return _ended == false && _serviceManager.ClientGrub.IsConnected() == false ? true : false;
        }
    }
}
