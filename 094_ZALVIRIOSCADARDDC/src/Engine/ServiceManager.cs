/*
 * Runs one redundancy instance: it builds the producer and client grubs, reacts to connect,
 * disconnect and same-state events, and keeps a session with the peer. Role changes go through
 * sentinel controllers. At most one is active in _controller, the rest wait in
 * _standbyControllers, and each one's completion callback calls CheckController to promote the
 * next that can still run. StartAs and InternalSwitchService swap the active redundancy service
 * between primary and standby instances. Start blocks for up to two minutes until StartAs signals
 * that a role was assigned.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    /// <summary>
    /// 每个RDDC实例
    /// </summary>
    public class ServiceManager
    {
        /// <summary>
        /// Set to 1 by StopSession through CompareExchange, so a StopSession call that finds it
        /// already 1 returns without doing anything.
        /// </summary>
        private int _stopSessionToken = 0;

        /// <summary>
        /// 生产者
        /// </summary>
        private IBoot _boot;

        /// <summary>
        /// 冗余业务服务
        /// </summary>
        private IRDDCService _service;

        /// <summary>
        /// 设置
        /// </summary>
        private readonly RDDCSettings _settings;

        public SwitchState SwitchState { get => _switchState; set => _switchState = value; }

        /// <summary>
        /// 生产端Grub
        /// </summary>
        public IGrub Grub => _grub;

        /// <summary>
        /// 消费端Grub
        /// </summary>
        public IClientGrub ClientGrub => _clientGrub;
        public IContainer InstanceContainer => _container;
        public IRDDCService Service => _service;

        /// <summary>
        /// Start waits on this event and StartAs sets it, so Start returns only after a role has
        /// been assigned or the two-minute timeout has passed.
        /// </summary>
        private readonly AutoResetEvent _startAutoResetEvent = new AutoResetEvent(false);

        private IGrub _grub;
        private readonly IContainer _container;
        private IController _controller;
        /// <summary>
        /// Sentinels created while another one is active wait here in arrival order;
        /// CheckController takes them out one at a time.
        /// </summary>
        private ConcurrentQueue<IController> _standbyControllers = new ConcurrentQueue<IController>();
        private readonly object _sessionLockObj = new object();
        /// <summary>
        /// Guards the handover of _controller between the Start* methods, Switch and
        /// CheckController.
        /// </summary>
        private readonly object _controllerLock = new object();
        private IClientGrub _clientGrub;
        private SwitchState _switchState;

        /// <summary>
        /// Reads the project's state directly; writing goes through EngineHelper.SetProjectState
        /// together with the work-state tag.
        /// </summary>
        public ProjectState RDDCState
        {
            get => _container.Project.State;
            set => EngineHelper.SetProjectState(_container.Project, value, _container.WorkStateTag);
        }

        /// <summary>
        /// 是否已经连接
        /// </summary>
        public bool Connected => _service?.IsConnected ?? false;

        public bool Running { get; private set; }

        /// <summary>
        /// 本机是否处于禁用状态
        /// </summary>
        public bool Disabled { get; private set; }

        /// <summary>
        /// 冗余会话
        /// </summary>
        public IRddcSession RddcSession { get; set; }

        /// <summary>
        /// Only the container, its settings and the boot object are captured here; grubs, services
        /// and tags are created in Start.
        /// </summary>
        public ServiceManager(IContainer container)
        {
            _container = container;
            _settings = container.Settings;
            _boot = container.CreateBoot(container.BusinessHandle);
        }

        /// <summary>
        /// A handshake needs a usable remote address plus at least one provided service or enabled
        /// clock sync.
        /// </summary>
        private bool CanHandShake()
        {
            if (AddressValid())
            {
                if (_settings.ProvidedServices.Services.Count > 0 || _settings.ProvidedServices.ClockSync.Enabled)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// BusinessHandle.Init runs before any test, so it runs even when redundancy is disabled or
        /// the address is missing.
        /// </summary>
        internal bool CanStart()
        {
            // 存在工程服务可用，更新冗余设置，启用心跳服务
            _container.BusinessHandle.Init(_settings.ProvidedServices);
            if (_settings.Enabled && CanHandShake() && _container.BusinessHandle.HaveServices())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the first remote IP is checked for being blank; later entries are not looked at.
        /// </summary>
        private bool AddressValid()
        {
            //连接地址都为空则表示配置不全
            if (_settings.Communication.Remote.IPs.Count > 0 &&
                !string.IsNullOrWhiteSpace(_settings.Communication.Remote.IPs.FirstOrDefault()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Lets the client grub run before Start; Start then reuses it through ??= and starts it
        /// only if it is not already running.
        /// </summary>
        internal void EarlierStartClientGrub()
        {
            _clientGrub = _boot.CreateClientGrub();
            _clientGrub.Start();
        }

        public void Start()
        {
            //冗余设置是否允许启动运行
            if (!CanStart())
            {
                // 可能存在 EarlierStartClientGrub 的情况
                _clientGrub?.Stop();
                // The warning is logged only when no project service is selected; other reasons
                // for refusing to start return without logging.
                if (_settings.ProvidedServices.Services.Count <= 0)
                {
                    Logger.Warn("由于当前工程没有选择任何工程服务，冗余功能不会启动");
                }
                return;
            }
            // A fresh queue is created on each Start, so sentinels left from an earlier run are
            // not promoted.
            _standbyControllers = new ConcurrentQueue<IController>();
            Running = true;
            _container.WorkStateTag = EngineHelper.GetTag("Tag.WorkState");
            _container.IsRddcConnectedTag = EngineHelper.GetTag("Tag.IsRddcConnected");

            RDDCState = ProjectState.Unavailable;
            _controller = null;
            _switchState = SwitchState.Auto;
            _container.StartTime = DateTime.Now;
            // A grub made by EarlierStartClientGrub is kept; otherwise one is created here.
            _clientGrub ??= _boot.CreateClientGrub();

            // 首先设置是否已连接，之后HMI才能执行数据备份恢复，否则会一直等待连接成功
            _container.IsRddcConnectedTag?.SetSystemTagValue(_clientGrub.IsConnected());
            // From here on, connect changes and same-state reports from the client grub lead to
            // reconnect or passive-switch sentinels.
            _clientGrub.ServiceConnect += ClientGrub_NetworkConnectChanged;
            _clientGrub.StateIsSameEvent += ClientGrub_StateIsSameEvent;
            _container.RddcLock = _container.CreateRddcLock(_clientGrub);

            // Cleared before setup, so a signal left over from an earlier run cannot end the wait
            // below early.
            _startAutoResetEvent.Reset();
            _grub = _boot.Setup(this);
            if (!_clientGrub.Running)
            {
                _clientGrub.Start();
            }
            var stopwatch = Stopwatch.StartNew();
            // Connected is nullable: if the link state is already known it is handled now and an
            // RDDC Connected or Disconnected event is raised; if not, the ServiceConnect handler
            // deals with it later.
            if (_clientGrub.Connected.HasValue)
            {
                NetworkConnectChanged(_clientGrub.IsConnected());
                ServerHostManager.GetServerHost().Project.EventManager.EventServer?.Trigger(new EventInfo() { ModuleName = "RDDC", EventName = _clientGrub.IsConnected() ? "Connected" : "Disconnected" }, new ZALVIRIO.SCADA.Common.Event.EventData());
            }
            // If no StartAs call has set the event within two minutes, the start is treated as a
            // disconnect, which stops the session and starts a passive switch sentinel.
            if (!_startAutoResetEvent.WaitOne(TimeSpan.FromMinutes(2)))
            {
                _container.Monitor.Record("Rddc Start Failed. Timeout 2 minutes");
                NetworkConnectChanged(false);
            }
            _container.Monitor.Record($"Rddc start consume {stopwatch.Elapsed.TotalSeconds} seconds");

        }

        /// <summary>
        /// When still connected, a reconnect sentinel runs with forceReconnect true, so the
        /// handshake happens even if a session is already running.
        /// </summary>
        private void ClientGrub_StateIsSameEvent(object sender, StateIsSameArgs e)
        {
            if (_clientGrub.IsConnected() == false)
            {
                return;
            }

            _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(ClientGrub_StateIsSameEvent)}");
            StartReconnectSentinel(true);
        }

        /// <summary>
        /// startSession false still assigns the role but then stops any session, which also tells a
        /// connected peer to stop its session.
        /// </summary>
        public void StartAs(ProjectState state, bool startSession)
        {
            _container.Monitor.RecordWithStackTrace(state.ToString());
            if (startSession)
            {
                StartSession();
            }
            if (RDDCState != state)
            {
                _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartAs)} state:{state} startSession:{startSession} 1");
                if (RDDCState == ProjectState.Unavailable)
                {
                    // 设置新的服务
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartAs)} state:{state} startSession:{startSession} 2");
                    // The first role after Unavailable builds the matching service, starts it and
                    // records the state.
                    SwitchNewServices(state);
                    _service.Start();
                    RDDCState = state;
                }
                else
                { // 更换服务并启动它
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartAs)} state:{state} startSession:{startSession} 3");
                    // Changing between two available roles goes through InternalSwitchService,
                    // which also starts or stops the project.
                    InternalSwitchService(state);
                }
            }
            else if (state == ProjectState.Standby)
            { // 此处额外增加此判断条件是针对当两机设置同为备机时，会重复下发命令，备机服务会重复启动，导致服务多次初始化
                // 每次下发备机命令时先重启服务。
                _service.Stop();
                SwitchNewServices(state);
                _service.Start();
            }
            // With startSession false the session is stopped after the role change, not before it.
            if (!startSession)
            {
                StopSession(true);
            }
            // Releases the wait in Start; it is set on every path through this method, even when
            // the state did not change.
            _startAutoResetEvent.Set();
            _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartAs)} state:{state} startSession:{startSession} AutoResetEvent.Set()");
        }

        /// <summary>
        /// The lock keeps two callers from both seeing no running session and each creating one.
        /// </summary>
        internal void StartSession()
        {
            lock (_sessionLockObj)
            {
                _container.Monitor.Record(nameof(ServiceManager) + " " + nameof(StartSession), "RddcSession");
                if (RddcSession?.Running == true)
                {
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartSession)} Session is running. Return");
                    return;
                }
                RddcSession = _container.CreateRddcSession();
                RddcSession.Start();
            }
        }

        internal void StopSession(bool fromLocal)
        {
            _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StopSession)} fromLocal:{fromLocal} {_stopSessionToken} begin", "RddcSession");
            try
            {
                // Only a caller that changes the token from 0 to 1 goes on; a call made while
                // another stop is under way returns at once.
                if (Interlocked.CompareExchange(ref _stopSessionToken, 1, 0) != 0)
                    return;
                _switchState = SwitchState.Auto;
                if (RddcSession?.Running == true)
                {
                    RddcSession?.Stop(fromLocal);
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StopSession)} {fromLocal} 1", "RddcSession");
                }
                // A stop made on this host is passed on to a connected peer, and the call waits
                // for its reply; a stop that came from the peer is not sent back.
                if (fromLocal)
                {
                    // 1、结束会话后，如果是本机发出的，需要发送给对方，让对方同样结束会话。如果是外部发出的，不要发送。
                    // 2、由于会话本身是双向的，不可能左边还存在会话而右边断开
                    if (_clientGrub.IsConnected())
                    {
                        _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StopSession)} fromLocal:{fromLocal} send to remote", "RddcSession");
                        EngineHelper.WaitResult(_container
                                              .CreateAsyncCommand(_clientGrub, false)
                                              .Execute(EngineHelper.CreateHandlerHeaders("ServiceManager_Handle", "SessionStop_Command"), string.Empty, AsyncCommandAction.Operation));

                    }
                }
            }
            finally
            {
                _stopSessionToken = 0;
            }
        }

        /// <summary>
        /// An active manual switch sentinel is stopped first, so its completion can make way for
        /// the passive switch sentinel created here.
        /// </summary>
        internal void StartPassiveSwitchSentinel(bool fromLocal)
        {
            if (_controller is ManualSwitchSentinel)
            {
                _controller.Stop();
            }
            _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartPassiveSwitchSentinel)} 1");
            var controller = _container.CreatePassiveSwtichSentinel(this, _clientGrub, fromLocal, state =>
            {
                CheckController();
            }, () =>
            {
                _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartPassiveSwitchSentinel)} 2");
            });


            lock (_controllerLock)
            {
                // The new sentinel becomes active only if no controller is set; it then starts on
                // a pool thread, and otherwise it waits in the queue for CheckController.
                if (Interlocked.CompareExchange(ref _controller, (IController)controller, null) is null)
                {
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartPassiveSwitchSentinel)} 11");
                    Task.Factory.StartNew(() => { controller.Start(); });
                }
                else
                {
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartPassiveSwitchSentinel)} 12 " + _controller?.GetType().Name);
                    _standbyControllers.Enqueue((IController)controller);
                }
            }
        }

        /// <summary>
        /// 切换新的服务
        /// </summary>
        /// <param name="state"></param>
        public void SwitchNewServices(ProjectState state)
        {
            // The handler is moved from the old service to the new one, so ServiceOperation from a
            // replaced service no longer reaches this manager.
            if (_service != null)
                _service.ServiceOperation -= Service_ServiceOperation;
            if (state == ProjectState.Standby)
                _service = _container.CreateStandbyService(_clientGrub);
            else
            {
                _service = _container.CreatePrimaryService(_grub);
                // Any state other than Standby builds a primary service on the producer grub and
                // sets the state to Primary.
                RDDCState = ProjectState.Primary;
            }
            _service.ServiceOperation += Service_ServiceOperation;
        }

        /// <summary>
        /// After an image sync, a host whose settings make it default primary but which is running
        /// as standby in auto mode switches back to primary on a pool thread.
        /// </summary>
        private void Service_ServiceOperation(object sender, ServiceOperationArgs e)
        {
            if (e.Operation == "ImageSyncCompleted"
            )
            {
                if (_container.Settings.ProvidedServices.DefaultPrimary
                    && RDDCState == ProjectState.Standby
                    && _switchState == SwitchState.Auto)
                {
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(Service_ServiceOperation)}");
                    Task.Factory.StartNew(() =>
                    {
                        Switch(null, SwitchState.Auto);
                    });
                }
                else
                {
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(Service_ServiceOperation)} {_container.Settings.ProvidedServices.DefaultPrimary} {RDDCState} {_switchState}");
                }
                // Reset on every ImageSyncCompleted, so a manual switch state lasts until the next
                // sync at most.
                _switchState = SwitchState.Auto;
            }
        }

        /// <summary>
        /// Skipped while disconnected or while a session is already running; in the latter case the
        /// reconnect sentinel's own entry check would exit anyway.
        /// </summary>
        private void HandleClientGrubConnect()
        {
            if (_clientGrub.IsConnected() == false)
            {
                return;
            }

            // 已经存在会话，但未获得恢复信息
            if (RddcSession?.Running == true)
            {
                return;
            }

            _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(HandleClientGrubConnect)}");
            StartReconnectSentinel(false);
        }

        /// <summary>
        /// Same handover as StartPassiveSwitchSentinel: stop a manual switch, then start the new
        /// sentinel at once or queue it.
        /// </summary>
        private void StartReconnectSentinel(bool forceReconnect)
        {
            if (_controller is ManualSwitchSentinel)
            {
                _controller.Stop();
            }

            var controller = _container.CreateReconnectSentinel(this, _clientGrub, forceReconnect, state =>
            {
                CheckController();
            }, null);

            lock (_controllerLock)
            {
                if (Interlocked.CompareExchange(ref _controller, (IController)controller, null) is null)
                {
                    Task.Factory.StartNew(() => { controller.Start(); });
                }
                else
                {
                    _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(StartReconnectSentinel)} " + _controller?.GetType().Name);
                    _standbyControllers.Enqueue((IController)controller);
                }
            }
        }

        /// <summary>
        /// On a real disconnect the session is stopped and a passive switch sentinel runs; a
        /// connected grub makes this a no-op.
        /// </summary>
        private void HandleClientGrubDisconnect()
        {
            if (_clientGrub.IsConnected() == true)
            {
                return;
            }
            _container.Monitor.Record($"{nameof(ServiceManager)} {nameof(HandleClientGrubDisconnect)}");
            // 结束会话
            StopSession(true);
            StartPassiveSwitchSentinel(true);
        }

        /// <summary>
        /// Called when a sentinel completes: queued sentinels are taken in order, those whose
        /// CanExecute fails are logged and dropped, and the first that passes becomes active.
        /// </summary>
        private void CheckController()
        {
            lock (_controllerLock)
            {
                while (Running && _standbyControllers.TryDequeue(out var controller))
                {
                    if (controller.CanExecute())
                    {
                        _controller = controller;
                        Task.Factory.StartNew(() => { controller.Start(); });
                        return;
                    }
                    _container.Monitor.Record(controller.GetType().Name + " discard");
                }
                // Reached when nothing can run or Running is false, which leaves no active
                // controller so the next sentinel starts at once.
                _controller = null;
            }
        }

        private void NetworkConnectChanged(bool connected)
        {
            _container.Monitor.Record($"{nameof(NetworkConnectChanged)} {connected}");
            if (connected)
            {
                HandleClientGrubConnect();
            }
            else
            {
                HandleClientGrubDisconnect();
            }
        }

        private void ClientGrub_NetworkConnectChanged(object sender, ConnectedArgs e)
        {
            NetworkConnectChanged(e.Connected);
        }

        /// <summary>
        /// timerCallback is always called back, on a pool thread when the switch is refused, or
        /// when the manual switch sentinel completes.
        /// </summary>
        public void Switch(TimerCallback timerCallback, SwitchState switchState)
        {
            LoggerHelper.Debug(nameof(ServiceManager) + " " + nameof(Switch) + " " + new StackTrace());
            if (_clientGrub == null || _clientGrub.IsConnected() == false)
            {
                Logger.Warn("无法连接，冗余切换终止");
                Task.Factory.StartNew(() =>
                {
                    timerCallback?.Invoke(null);
                });
                return;
            }
            // Only manual switches are refused while another controller is active or queued; an
            // auto switch is queued behind it.
            if (_controller != null || _standbyControllers.IsEmpty == false)
            {
                if (switchState == SwitchState.Manual)
                {
                    _container.Monitor.Record("当前正在执行其他切换操作，无法再执行此操作");
                    Task.Factory.StartNew(() =>
                    {
                        timerCallback?.Invoke(null);
                    });
                    return;
                }
            }
            //到达此处表示没开启RDDC会话，无需另外处理
            var controller = _container.CreateManualSwitchSentinel(this, _clientGrub, state =>
            {
                timerCallback?.Invoke(null);
                CheckController();
            }, () =>
            {
                // Runs before the sentinel's Start, so _switchState holds the requested mode only
                // while the switch is actually running.
                _switchState = switchState;
            });


            lock (_controllerLock)
            {
                if (Interlocked.CompareExchange(ref _controller, (IController)controller, null) is null)
                {
                    Task.Factory.StartNew(() => { controller.Start(); });
                }
                else
                {
                    _container.Monitor.Record(nameof(ServiceManager) + " " + nameof(Switch) + " " + _controller?.GetType().Name);
                    _standbyControllers.Enqueue((IController)controller);
                }
            }
        }

        /// <summary>
        /// No-op when stopped or already in the target state. Example: from Primary the project is
        /// stopped and set to Standby, and SwitchNewServices then builds the service for the state
        /// read back after that.
        /// </summary>
        public void InternalSwitchService(ProjectState targetState)
        {
            if (Running == false)
            {
                return;
            }

            if (targetState == RDDCState)
            {
                return;
            }

            try
            {
                _service?.Stop();
                // The project is flipped from its current state, not from targetState;
                // SwitchNewServices then uses RDDCState as it reads after the project operation.
                if (_container.Project.State == ProjectState.Primary)
                {
                    EngineHelper.OperateProject(_container.Project, SwitchProject.Stop, ProjectState.Standby, _container.WorkStateTag);
                }
                else
                {
                    EngineHelper.OperateProject(_container.Project, SwitchProject.Start, ProjectState.Primary, _container.WorkStateTag);
                }

                // 再次更新新的服务
                SwitchNewServices(RDDCState);
                _service.Start();
            }
            catch (Exception e)
            {
                // 当该模块未被注销时，转抛异常
                if (Running == false)
                {
                    // Errors raised after Stop has cleared Running are swallowed; while still
                    // running they are thrown again to the caller.
                    return;
                }

                throw;
            }
        }

        /// <summary>
        /// Running is cleared first, so CheckController and InternalSwitchService stop acting on
        /// sentinels that complete during shutdown.
        /// </summary>
        public void Stop()
        {
            if (Running == false)
            {
                return;
            }
            Running = false;
            while (!_standbyControllers.IsEmpty)
            {
                _standbyControllers.TryDequeue(out var cc);
            }

            // The active sentinel is stopped and the event handlers removed before the services
            // and session are torn down, so no new sentinel is started by a late event.
            _controller?.Stop();
            _clientGrub.ServiceConnect -= ClientGrub_NetworkConnectChanged;
            _clientGrub.StateIsSameEvent -= ClientGrub_StateIsSameEvent;
            _service?.Stop();
            StopSession(true);
            _grub?.Stop();
            _clientGrub?.Stop();

            _controller = null;
            // The project state is left at Primary after shutdown, and the grubs are cleared so a
            // later Start creates them again.
            RDDCState = ProjectState.Primary;
            _clientGrub = null;
            _grub = null;
        }

        public IContainer GetContainer()
        {
            return _container;
        }

    }
}
