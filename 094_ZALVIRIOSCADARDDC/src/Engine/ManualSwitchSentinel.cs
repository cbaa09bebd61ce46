/*
 * Runs one manual role swap between this host and its peer. The target role is fixed at
 * construction as the opposite of the project's current role. Start takes the shared LOCK_1 lock
 * and then chains async commands to the peer with local service changes. The normal ends of both
 * chains release LOCK_1 and call the wrapped end callback. Stop cancels the shared token, which
 * makes the chains skip their remaining local switching steps. The peer commands themselves are
 * still issued.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    public class ManualSwitchSentinel : ISentinel, IController
    {
        private readonly ServiceManager _serviceManager;
        private readonly IContainer _container;
        /// <summary>
        /// Shared by every peer command and cancellation check of one run. The end callback
        /// disposes it, so a later Stop hits ObjectDisposedException, which Stop swallows.
        /// </summary>
        private readonly CancellationTokenSource _cts;
        private TimerCallback _internalCallback;
        private Action _beforeStart;
        /// <summary>
        /// Set once, for example Primary at construction gives Standby. CanExecute compares it with
        /// the live project state, so the sentinel stops being executable once the swap has taken
        /// effect.
        /// </summary>
        private ProjectState _targetState;
        private readonly IClientGrub _client;
        /// <summary>
        /// Set only by the end callback, which makes the sentinel a single-use object.
        /// </summary>
        private bool _ended;

        public ManualSwitchSentinel(object serviceManager, IClientGrub client, IContainer container,
            TimerCallback timerCallback, Action beforeStart)
        {
            _targetState = container.Project.State == ProjectState.Primary
                ? ProjectState.Standby
                : ProjectState.Primary;
            _serviceManager = serviceManager as ServiceManager;
            _container = container;
            _client = client;
            _beforeStart = beforeStart;
            _cts = new CancellationTokenSource();
            // Ends the run: it marks the sentinel ended, passes a null state to the caller's
            // callback and disposes the token source. The try/catch lets this run more than once
            // without throwing.
            _internalCallback = state =>
            {
                _ended = true;
                timerCallback?.Invoke(null);
                try
                {
                    _cts.Dispose();
                }
                catch (ObjectDisposedException)
                {
                }
            };
        }

        /// <summary>
        /// All three conditions must hold. For example, with the target Primary and the project
        /// already Primary, this returns false even while connected.
        /// </summary>
        public bool CanExecute()
        {
            if (!_ended && _serviceManager.ClientGrub.IsConnected() &&
                _targetState != _container.Project.State)
                return true;
            else
                return false;
        }

        public void Start()
        {
            // Runs even when the lock below is refused.
            _beforeStart?.Invoke();

            _container.Monitor.Record("ManualSwitchSentinel Start 1");
            // With fromLocal true this can block while the peer is asked or while another holder
            // is awaited. It returns false straight away if another manual switch already holds
            // LOCK_1. Nothing was acquired in that case, so only the end callback runs.
            if (!_container.RddcLock.TryAcquireLock("LOCK_1", true, Sentinel.ManualSwitchSentinel))
            {
                _container.Monitor.Record("ManualSwitchSentinel Start 1 return");
                _internalCallback(null);
                return;
            }

            try
            {
                _container.Monitor.Record("ManualSwitchSentinel Start 2");
                // Standby to Primary: the peer is told RDDC_STOP first, then this host switches
                // online, then the peer is told RDDC_START. Failures of a step are only logged, so
                // the chain still reaches the lock release.
                if (_container.Project.State == ProjectState.Standby)
                {
                    _container.Monitor.Record("ManualSwitchSentinel Start 21");
                    // Sends the RddcStop handler with an empty value. The continuation runs
                    // whatever the outcome, and failures are only logged through
                    // CatchTaskExceptionOrCanceled.
                    _container.CreateAsyncCommand(_client).Execute(
                        EngineHelper.CreateHandlerHeaders(HandlerKeys.RddcStop_Handle, string.Empty), null,
                        AsyncCommandAction.Operation, _cts.Token).ContinueWith(task =>
                    {
                        _container.Monitor.Record("ManualSwitchSentinel Start 22");
                        if (task.Status != TaskStatus.RanToCompletion)
                            task.CatchTaskExceptionOrCanceled(_container.Monitor);

                        // Cancellation skips only the local switch. The RddcStart command below is
                        // still created and executed with the same token.
                        if (_cts.IsCancellationRequested == false)
                            _serviceManager.InternalSwitchService(ProjectState.Primary);


                        return _container.CreateAsyncCommand(_client).Execute(
                            EngineHelper.CreateHandlerHeaders(HandlerKeys.RddcStart_Handle, string.Empty), null,
                            AsyncCommandAction.Operation, _cts.Token);
                    }).Unwrap().ContinueWith(task =>
                    {
                        _container.Monitor.Record("ManualSwitchSentinel Start 23");
                        if (task.Status != TaskStatus.RanToCompletion)
                            task.CatchTaskExceptionOrCanceled(_container.Monitor);

                        _container.RddcLock?.ReleaseLock("LOCK_1", true);
                        _internalCallback(null);
                        return;
                    });
                }
                else
                {
                    // Primary to Standby: the local service is stopped before the peer is asked to
                    // take Primary, which keeps the two hosts from both being primary.
                    _container.Monitor.Record("ManualSwitchSentinel Start 31");
                    if (_cts.IsCancellationRequested == false)
                    {
                        // These run synchronously on the calling thread before the peer command is
                        // sent, so Start's catch block covers their exceptions.
                        _serviceManager.Service.Stop();
                        EngineHelper.OperateProject(_container.Project, SwitchProject.Stop,
                            ProjectState.Standby, _container.WorkStateTag);
                    }

                    // Calls the peer's ServiceManager handler. The body is the integer value of
                    // ProjectState.Primary written as a decimal string.
                    _container.CreateAsyncCommand(_client).Execute(
                        EngineHelper.CreateHandlerHeaders("ServiceManager_Handle", "InternalSwitchService_Command"),
                        Convert.ToString((int)ProjectState.Primary),
                        AsyncCommandAction.Operation, _cts.Token).ContinueWith(task =>
                        {
                            _container.Monitor.Record("ManualSwitchSentinel Start 32");
                            if (task.Status != TaskStatus.RanToCompletion)
                                task.CatchTaskExceptionOrCanceled(_container.Monitor);

                            if (_cts.IsCancellationRequested == false)
                            {
                                // Once the peer has been asked to take Primary, the local services
                                // are rebuilt for the current RDDCState and restarted. This step
                                // is skipped if Stop ran meanwhile.
                                _serviceManager?.SwitchNewServices(_serviceManager.RDDCState);
                                _serviceManager.Service.Start();
                            }

                            _container.RddcLock.ReleaseLock("LOCK_1", true);
                            _internalCallback(null);
                            return;
                        });
                }
            }
            catch (Exception ex)
            {
                // Only synchronous failures of Start reach this block. Exceptions inside the
                // continuations end up in their tasks instead.
                _container.RddcLock?.ReleaseLock("LOCK_1", true);
                _internalCallback(null);
                // ObjectDisposedException is always swallowed. Other errors are swallowed once the
                // session is no longer running, because a teardown racing the switch is expected.
                // While the session runs they propagate.
                if (ex is ObjectDisposedException || _container.RddcSession?.Running != true)
                    return;
                else
                    throw;
            }
        }

        /// <summary>
        /// Only cancels the token. Lock release and the end callback are left to the running chain.
        /// </summary>
        public void Stop()
        {
            try
            {
                _cts.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
