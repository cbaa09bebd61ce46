/*
 * Drives one reconnect attempt between two redundant hosts. It exits at once when a session
 * already runs, the peer cannot be reached or the shared lock is taken. Otherwise it stops the
 * current session, sends a handshake and waits for the reply. From the peer's state,
 * default-primary flag and tick count it picks primary or standby for this host. It then starts
 * the two sides in an order that depends on that choice. Every path ends in the internal
 * completion callback, which marks the sentinel ended, notifies the owner and disposes the
 * cancellation source.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Model;
using System;
using System.Threading;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    /// <summary>
    /// 仅在通讯有中断时适用
    /// </summary>
    public class ReconnectSentinel : ISentinel, IController
    {
        private readonly ServiceManager _serviceManager;
        private readonly Interface.IClientGrub _clientGrub;
        private readonly IContainer _container;
        /// <summary>
        /// Cancelled by Stop and disposed by the completion callback, so a late Stop or a wait
        /// still using the token can raise ObjectDisposedException; Start and Stop both swallow it.
        /// </summary>
        private readonly CancellationTokenSource _cts;
        private TimerCallback _internalCallback;
        private Action _beforeStart;
        /// <summary>
        /// Set only by the completion callback; after that CanExecute returns false, so
        /// ServiceManager.CheckController discards this sentinel if it is still queued.
        /// </summary>
        private bool _ended = false;
        /// <summary>
        /// 首次连接成功时，强制本机向对端查询当前冗余状态：工作站状态
        /// </summary>
        private bool _forceReconnect;

        /// <summary>
        /// serviceManager is cast with "as", so any other type leaves _serviceManager null.
        /// timerCallback is the owner's completion hook and beforeStart runs first in Start; either
        /// may be null.
        /// </summary>
        public ReconnectSentinel(object serviceManager, Interface.IClientGrub clientGrub, IContainer container, bool forceReconnect, TimerCallback timerCallback, Action beforeStart)
        {
            _serviceManager = serviceManager as ServiceManager;
            _clientGrub = clientGrub;
            _container = container;
            _forceReconnect = forceReconnect;
            _beforeStart = beforeStart;
            _cts = new CancellationTokenSource();
            // Wraps the owner's callback so that every exit from Start, early or normal, marks the
            // sentinel ended and frees the token source in one place.
            _internalCallback = new TimerCallback(state =>
            {
                // 此时不再等待结果，丢弃中间过程
                _ended = true;
                timerCallback?.Invoke(null);
                try
                {
                    _cts.Dispose();
                }
                catch (ObjectDisposedException) { }
            });
        }

        public void Start()
        {
            _beforeStart?.Invoke();
            _container.Monitor.Record("ReconnectSentinel Start 1");
            // 如果链接正常，且能获得锁，且当前状态不是强制重连，直接退出
            if (_forceReconnect == false && _container.RddcSession?.Running == true
                || _clientGrub.TestConnect() == false || _container.RddcLock.TryAcquireLock("LOCK_1", true, Model.Sentinel.ReconnectSentinel) == false)
            {
                // The test reads as (not forced AND session running) OR connect test fails OR lock
                // refused, because && binds tighter than ||. When the first part is true,
                // TestConnect and TryAcquireLock are never called, so no lock is held and none
                // needs releasing.
                _container.Monitor.Record("ReconnectSentinel Start return");
                _internalCallback(null);
                return;
            }

            // The local session is ended with fromLocal true, so a connected peer is also told to
            // end its session before the handshake.
            _serviceManager.StopSession(true);
            try
            {
                _container.Monitor.Record("ReconnectSentinel Start 2");
                // 发送握手消息，并等待响应结果
                var re = _container
                      .CreateAsyncCommand(_clientGrub, false)
                      .Execute(EngineHelper.CreateHandlerHeaders("Hand_Shake_Handle", "Hand_Shake_Info"), null, AsyncCommandAction.Operation, _cts.Token);

                // Blocks until the handshake reply arrives or the command ends;
                // IsNormalCommunication decides whether the reply can be used, and otherwise only
                // the finally block runs.
                var loopResult = EngineHelper.WaitResult(re);
                if (EngineHelper.IsNormalCommunication(loopResult))
                {
                    // 处理握手信息,包括工作站状态
                    _container.Monitor.Record("ReconnectSentinel Start 3");
                    // The reply content is deserialized as HandShakeInfo; the fields used below
                    // are HostName, State, DefaultPrimary and Ticks.
                    var remoteInfo = EngineHelper.TransferDeserialize(loopResult.Result.Content, typeof(HandShakeInfo)) as HandShakeInfo;
                    _container.Monitor.RemoteHostName = remoteInfo.HostName;
                    // Sends this host's name back so the peer can record it, mirroring the
                    // RemoteHostName set just above.
                    _clientGrub.Send(EngineHelper.CreateHandlerHeaders("Hand_Shake_Handle", "Remote_HostName_Command"), _container.Monitor.LocalHostName, AsyncCommandAction.Operation);
                    SetProjectState(remoteInfo);
                }
            }
            catch (ObjectDisposedException)
            { }
            finally
            {
                // Runs on success, on a failed handshake and on a disposed token alike, so the
                // lock from the entry check is always given back before the owner is notified.
                _container.RddcLock.ReleaseLock("LOCK_1", true);
                _internalCallback(null);
            }
        }

        /// <summary>
        /// Only acts when both hosts have the same default-primary flag: the host that has been
        /// running longer keeps the flag, and the peer is sent the opposite value unless it already
        /// has it.
        /// </summary>
        private void SetDefaultPrimary(HandShakeInfo remoteInfo)
        {
            // primary 默认启动为主机
            if (remoteInfo.DefaultPrimary == _container.Settings.ProvidedServices.DefaultPrimary)
            {
                // 双方primary相同，比较运行时长，启动早者为主机，同时将对方的设置成和本机相反
                var isPrimary = DateTime.Now.Ticks - _container.StartTime.Ticks > remoteInfo.Ticks;
                // Example: local uptime 5 minutes in ticks against remoteInfo.Ticks worth 3
                // minutes gives isPrimary true and defaultPrimary false for the peer.
                var defaultPrimary = !isPrimary;
                // 改变本机的状态
                _container.Settings.ProvidedServices.DefaultPrimary = isPrimary;
                _container.Monitor.DefaultPrimary = Convert.ToString(isPrimary);
                // 还需要更改远端的设置
                if (remoteInfo.DefaultPrimary != defaultPrimary)
                {
                    // 发送命令修改对端的默认主机设置
                    _container.CreateAsyncCommand(_clientGrub, false).Execute(EngineHelper.CreateHandlerHeaders("Hand_Shake_Handle", "Default_Primary_Command"), Convert.ToString(defaultPrimary), AsyncCommandAction.Operation, _cts.Token);
                }
            }
        }

        private void SetProjectState(HandShakeInfo remoteInfo)
        {
            // 根据双方状态确定本机状态
            var localState = GetLocalState(remoteInfo);
            // The peer always gets the opposite role of this host, so the pair never ends with two
            // primaries or two standbys from this step.
            var remoteState = localState == ProjectState.Primary ? ProjectState.Standby : ProjectState.Primary;
            // Each cancellation check stops the sequence between steps once Stop has been called.
            if (_cts.IsCancellationRequested) return;
            _container.Monitor.Record($"ReconnectSentinel SetProjectState localState:{localState}");
            if (localState == ProjectState.Primary)
            {
                // As primary this host starts its own service and session first, and only then
                // tells the peer to start as standby; the payload is the numeric state followed by
                // True.
                _serviceManager.StartAs(localState, true);
                if (_cts.IsCancellationRequested) return;
                // 本机作为主机启动后，再下发对端的备机服务启动命令
                EngineHelper.WaitResult(_container
                    .CreateAsyncCommand(_clientGrub, false)
                    .Execute(EngineHelper.CreateHandlerHeaders("ServiceManager_Handle", "StartAsService_Command"), $"{(int)remoteState} {true}", AsyncCommandAction.Operation, _cts.Token));
            }
            else
            {
                //  备机状态下对端部分主机可能未连接，若此时先启动本机，未连接的主机上工作站启动时就不会启动备机服务，所以要先下发
                EngineHelper.WaitResult(_container
                    .CreateAsyncCommand(_clientGrub, false)
                    .Execute(EngineHelper.CreateHandlerHeaders("ServiceManager_Handle", "StartAsService_Command"), $"{(int)remoteState} {true}", AsyncCommandAction.Operation, _cts.Token));
                // As standby the peer's primary command is sent and awaited first, as the comment
                // above explains, and only then does this host start.
                if (_cts.IsCancellationRequested) return;
                _serviceManager.StartAs(localState, true);
            }
        }

        /// <summary>
        /// 根据两台主机的服务状态和双机设置确认本机状态
        /// 一方已是主机时保持不变，否则按默认主机设置或开始时间确定。
        /// </summary>
        /// <param name="remoteInfo"></param>
        /// <returns></returns>
        private ProjectState GetLocalState(HandShakeInfo remoteInfo)
        {
            // 一方已是主机则保持，对方为主机时本机为备机
            if (_container.Project.State == ProjectState.Primary || remoteInfo.State == ProjectState.Primary)
            {
                // If this host is already primary it stays primary, even when the peer also
                // reports primary; only a peer-only primary makes this host standby.
                var localStateTest = _container.Project.State != ProjectState.Primary ? ProjectState.Standby : ProjectState.Primary;
                return localStateTest;
            }

            // 当双方都不能工作时
            if (_container.Project.State == ProjectState.Unavailable && remoteInfo.State == ProjectState.Unavailable)
            {
                // 本机设为默认主机则为主机，对端设为默认主机则为备机，否则开始时间早者为主机
                if (_container.Settings.ProvidedServices.DefaultPrimary)
                    return ProjectState.Primary;
                if (remoteInfo.DefaultPrimary)
                    return ProjectState.Standby;
                // Example: this host up for 600 s in ticks and remoteInfo.Ticks for 300 s gives
                // Primary; equal values give Standby, because the test is strictly greater.
                return DateTime.Now.Ticks - _container.StartTime.Ticks > remoteInfo.Ticks ? ProjectState.Primary : ProjectState.Standby;

            }

            // 其他情况比较开始时间。
            return DateTime.Now.Ticks - _container.StartTime.Ticks > remoteInfo.Ticks ? ProjectState.Primary : ProjectState.Standby;
        }

        /// <summary>
        /// Only requests cancellation; the running Start sees it at its next check or wait and
        /// still reaches its finally block.
        /// </summary>
        public void Stop()
        {
            try
            {
                _cts.Cancel();
            }
            catch (ObjectDisposedException e)
            { }
        }

        /// <summary>
        /// ServiceManager checks this before starting a queued sentinel; it fails once the sentinel
        /// has finished or the owner's client connection is down.
        /// </summary>
        public bool CanExecute()
        {
            return !_ended && _serviceManager.ClientGrub.IsConnected();
        }
    }
}
