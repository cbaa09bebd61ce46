/*
 * Keeps a client link to the peer alive and reports its state. Start arms a one-shot timer that
 * re-arms itself one second after each pass. A pass builds a fresh socket client when the last
 * check failed or the state is still unknown, then runs the "GrubTest" round trip twice, and
 * raises ServiceConnect only when the three-state _connected flag flips. The same pass tracks
 * _lastStateDiff and, while connected, raises StateIsSameEvent once that clock has gone untouched
 * for over 120 seconds. Send, TestConnect and Stop share _running and the current _socketClient
 * with the timer thread.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using System; 
using System.Net.NetworkInformation;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common.Event;
using EventHelper = ZALVIRIO.SCADA.RDDC.Helper.EventHelper;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    public class ClientGrub : IClientGrub
    {
        
        #region Fields

        private SocketClient _socketClient;
        private readonly IContainer _container;

        /// <summary>
        /// Milliseconds between the end of one pass and the start of the next; because the timer
        /// has no period and is re-armed only in the finally block, passes do not overlap.
        /// </summary>
        private const int _checkTime = 1000;
        /// <summary>
        /// Null means the state is unknown (connecting), which TimerCallback handles like a failure
        /// by building a new client first.
        /// </summary>
        private bool? _connected = null;
        private bool _running;
        private Timer _timer;
        /// <summary>
        /// Set after a pass finds the link down, so the next pass replaces the socket client before
        /// testing.
        /// </summary>
        private bool _lastFailed = false;

        /// <summary>
        /// Seconds the idle clock may run while connected before StateIsSameEvent fires; it then
        /// fires on every later pass until the clock is reset.
        /// </summary>
        const int _stateSameTimeout = 120;
        /// <summary>
        /// Reset by every connect or disconnect, by CheckIfStateSame when the peer's reply differs,
        /// and by each pass where the link is down, no lock is set or LOCK_1 is reported held.
        /// </summary>
        private DateTime _lastStateDiff;

        #endregion

        /// <summary>
        /// 连接状态改变
        /// </summary>
        public event EventHandler<ConnectedArgs> ServiceConnect;

        /// <summary>
        /// Raised on a thread-pool task for each message the current socket client delivers.
        /// </summary>
        public event EventHandler<MessageArgs> MessageRecevied;

        public event EventHandler<StateIsSameArgs> StateIsSameEvent;

        public bool Running
        {
            get
            {
                return _running;
            }
        }

        public bool LastFailed
        {
            get
            {
                return _lastFailed;
            }
            set
            {
                _lastFailed = value;
            }
        }
        
        public bool IsConnected()
        {
            return _connected == true;
        }

        /// <summary>
        /// null:connecting
        /// true:connected
        /// false:Disconnected
        /// </summary>
        public bool? Connected
        {
            get
            {
                return _connected;
            }
        }

        /// <summary>
        /// Stores the new state and raises the project-wide RDDC Connected or Disconnected event
        /// when it differs from the system tag's value, then writes the tag, which records null as
        /// false.
        /// </summary>
        private void InternalSetConnected(bool? connected)
        {
            _connected = connected;

            if (_container.IsRddcConnectedTag != null && _connected != (bool)_container.IsRddcConnectedTag.Value)
            {
                ServerHostManager.GetServerHost().Project.EventManager.EventServer?.Trigger(
                new EventInfo() { ModuleName = EventHelper.ModuleName, EventName = _connected == true ? EventHelper.Connected : EventHelper.DisConnected },
                new EventData() { });
            }

            _container.IsRddcConnectedTag?.SetSystemTagValue(connected == true);
        }



        private void FireStateIsSameEvent(ProjectState state)
        {
            StateIsSameEvent?.Invoke(this, new StateIsSameArgs(state));
        }

        /// <summary>
        /// Stamps the idle clock even when stopped, but updates the tag and notifies listeners only
        /// while running.
        /// </summary>
        private void FireServiceDisConnect()
        {
            _lastStateDiff = DateTime.Now;

            if (!_running)
            { 
                return; 
            }

            _container.Monitor.Record("ClientGrub FireServiceDisConnect");

            InternalSetConnected(false);


            ServiceConnect?.Invoke(this, new ConnectedArgs(false));
        }

        /// <summary>
        /// Mirrors FireServiceDisConnect for the connected case, and the callers pair it with
        /// clearing _lastFailed.
        /// </summary>
        private void FireServiceConnect()
        {
            _lastStateDiff = DateTime.Now;
            if (!_running)
            {
                return;
            }
            _container.Monitor.Record("ClientGrub FireServiceConnect");

            InternalSetConnected(true);

            ServiceConnect?.Invoke(this, new ConnectedArgs(true));
        }


        private void FireMessageRecevied(MessageArgs messageArgs)
        {
            MessageRecevied?.Invoke(this, messageArgs);
        }
        

        public ClientGrub(IContainer container)
        {
            _container = container;
        }
        
        /// <summary>
        /// Due time 0 runs the first pass at once on a thread-pool thread; _connected is left as it
        /// is, so a new instance starts with null and builds a client on its first pass.
        /// </summary>
        public void Start()
        {
            _running = true; _lastFailed = false;

            _timer = new Timer((obj) =>
            {
                if (!_running)
                {
                    return;
                }

                try
                {
                    TimerCallback(obj);
                    // Only a connected pass with a lock present and LOCK_1 free lets the idle
                    // clock run. Example: reset at t=0 s, then every pass is connected, the lock
                    // is free and replies match, so the first pass after t=120 s fires
                    // StateIsSameEvent.
                    if (_connected != true || _container.RddcLock == null || _container.RddcLock.HasLocked("LOCK_1", out var _))
                    {
                        _lastStateDiff = DateTime.Now;
                    }

                    if (_connected == true)
                    {
                        if ((DateTime.Now - _lastStateDiff).TotalSeconds > _stateSameTimeout)
                        {
                            FireStateIsSameEvent(_container.Project.State);
                        }
                    }
                }
                catch(Exception ex)
                {
                    // A throwing pass is logged while running, and the finally block still updates
                    // the heartbeat and re-arms, so one failure does not end the loop; after Stop
                    // nothing re-arms.
                    if(_running)
                    {
                        _container.Monitor.Record(ex.ToString());
                    }
                }
                finally
                {
                    if (_running)
                    {
                        _container.Monitor.HeartBeat = DateTime.Now;
                        _timer.Change(_checkTime, Timeout.Infinite);
                    }
                }

                
                
            }, null, 0, Timeout.Infinite);
        }

        /// <summary>
        /// ConnectAsync may return null, and then the client's own IsConnected decides; otherwise
        /// the task gets ConnectTimeout to finish with true. Any other outcome disconnects the new
        /// client and returns false, leaving the caller's current client untouched.
        /// </summary>
        private bool CreateNewClientAndTryConnect(out SocketClient newSocketClient)
        {
            newSocketClient = _container.CreateSocketClient();
            newSocketClient.Init();

            var task = newSocketClient.ConnectAsync();

            if (task == null)
            {
                if (newSocketClient.IsConnected)
                {
                    return true;
                }
            }
            else
            {
                task.Wait(_container.Settings.Communication.ConnectTimeout);
                if (task.Status == TaskStatus.RanToCompletion && task.Result)
                {
                    return true;
                }
            }

            newSocketClient.DisConnect();
            return false;
        }

        private void AddListenEvent(SocketClient socketClient)
        {
            socketClient.Connected += _socketClient_Connected;
            socketClient.DisConnected += _socketClient_DisConnected;
            socketClient.MessageRecevied += _socketClient_MessageRecevied;
            socketClient.Error += _socketClient_Error;
        }

        /// <summary>
        /// Unhooks all four handlers before disconnecting, so a replaced client cannot raise events
        /// into this instance.
        /// </summary>
        private void CloseClient(SocketClient socketClient)
        {
            if (socketClient == null)
            {
                return;
            }

            socketClient.Connected -= _socketClient_Connected;
            socketClient.DisConnected -= _socketClient_DisConnected;
            socketClient.MessageRecevied -= _socketClient_MessageRecevied;
            socketClient.Error -= _socketClient_Error;

            socketClient.DisConnect();
        }

        #region event handle

        private void _socketClient_Error(object sender, SocketErrorArgs e)
        {
        }

        private void _socketClient_MessageRecevied(object sender, MessageArgs e)
        {

            // Listeners run on their own task, so the socket's receive path is not held up by
            // them, and two messages may reach listeners in either order.
            Task.Factory.StartNew(() => {           
                             //触发收到数据事件
                             FireMessageRecevied(e);

            });
         

        }

        /// <summary>
        /// Compares the peer's RDDCState and IsConnected headers with the local service manager's
        /// RDDCState and "True" (Convert.ToString(true)). If the peer reports the same RDDCState
        /// string and "True", the clock is kept; a missing header or any difference resets it.
        /// </summary>
        private void CheckIfStateSame(Dictionary<string,string> headers)
        {
            var sm =  _container.ServiceManager as ServiceManager;
            if(headers.TryGetValue("RDDCState", out var RDDCState) && 
                headers.TryGetValue("IsConnected", out var isConnected) &&
                RDDCState == Convert.ToString(sm.RDDCState)  && 
                isConnected == Convert.ToString(true))
            {
                return;
            }

            _lastStateDiff = DateTime.Now;
        }

        /// <summary>
        /// 测试是否先连接
        /// </summary>
        /// <returns></returns>
        public bool TestConnect()
        {
            try
            {
                var sw = Stopwatch.StartNew();
                // A dropped existing client is reconnected in place; a null client is not created
                // here, and the test command is still sent.
                if (_socketClient != null && !_socketClient.IsConnected)
                {
                    var connected = _socketClient.Connect();

                    if (!connected)
                    {
                        return false;
                    }

                    InternalSetConnected(connected);
                }

                // The peer's Grub answers "GrubTest" with its base state headers, which
                // CheckIfStateSame then compares.
                var resultTask = EngineHelper.WaitResult(_container.CreateAsyncCommand(this, true).Execute(EngineHelper.CreateBaseHeaders("GrubTest"), null, AsyncCommandAction.Communication));

                var isOK = EngineHelper.IsNormalCommunication(resultTask);

                if(!isOK)
                {
                    _container.Monitor.Record(string.Format("{0} {1} result:{2} resultTask.Status:{3} {4}",
                        nameof(ClientGrub), nameof(TestConnect), isOK, resultTask.Status, resultTask.Result.ResponseState));
                }
                else
                {
                    CheckIfStateSame(resultTask.Result.Headers);
                }

                // Slow tests over 10 seconds are only logged, and the result is returned either
                // way.
                if (sw.Elapsed.TotalSeconds > 10)
                {
                    _container.Monitor.Record($"{nameof(ClientGrub)} {nameof(TestConnect)} {sw.Elapsed.TotalSeconds}");
                }

                return isOK;
            }
            catch (Exception ex)
            {
                // Any exception counts as a failed test, and it is logged only while running.
                if (_running)
                {
                    _container.Monitor.Record(ex.ToString());
                }

                return false;
            }
        }

        private void _socketClient_DisConnected(object sender, EventArgs e)
        {
            _container.Monitor.Record("#RDDC socket client disconnected  isrun: " + _running.ToString());
        }

        private void _socketClient_Connected(object sender, EventArgs e)
        {

        }
        #endregion

        private void TimerCallback(object state)
        {
            if (!_running)
            {
                return;
            }
            // After a failure, or while the state is unknown, a new client must connect before
            // testing. If it cannot, the pass ends with the state unchanged, so null stays null
            // and false stays false.
            if (_lastFailed || _connected == null)
            {
                if (CreateNewClientAndTryConnect(out var newConnectClient))
                {
                    // The old client is closed only after the new one has connected, so a failed
                    // attempt keeps the old one in place.
                    CloseClient(_socketClient);
                    _socketClient = newConnectClient;
                    AddListenEvent(_socketClient);
                }
                else return;
            }

         
            // Both tests must pass to count as connected; && skips the second test after a first
            // failure. The state changes only on a flip: a drop from connected raises disconnect
            // and sets _lastFailed, and repeated results of the same kind do nothing.
            if (TestConnect() && TestConnect())
            {
                if (_connected != true)
                {
                    FireServiceConnect();
                    _lastFailed = false;
                }
            }
            else
            {
                if (_connected != false)
                {
                    FireServiceDisConnect();
                    _lastFailed = true;
                }
            }
        }


       
        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="headers"></param>
        /// <param name="content"></param>
        public void Send(Dictionary<string, string> headers, string content, AsyncCommandAction asyncCommandAction)
        {
            if (!_running)
            {
                return;
            }

            // Only Communication sends, such as the test command, may go out while the state is
            // unknown or down; other actions are dropped unless connected.
            if (asyncCommandAction != AsyncCommandAction.Communication && _connected != true)
            {
                return;
            }

            AddHeaders(headers);

            // Reading the field once means the null check and Send use the same instance even if
            // the timer swaps the client meanwhile; a missing or closed client drops the message,
            // and send exceptions are only logged.
            var socketClient = _socketClient;

            try
            {
                if (socketClient == null || !socketClient.IsConnected)
                {
                    return;
                }
                socketClient.Send(headers, content);
            }
            catch (Exception ex)
            {
                _container.Monitor.Record(ex.ToString());
            }

        }

        private void AddHeaders(Dictionary<string, string> headers)
        {
            if(headers == null)
            {
               return;
            }

            // The receiving Grub.CheckLegalConnect compares this value with its first remote IP;
            // with no local IPs configured the header is null.
            headers["LocalIP"] = _container.Settings.Communication.Local.IPs.FirstOrDefault();
        }


        /// <summary>
        /// Pings the first configured local IP with a 10000 ms timeout; any status other than
        /// Success is logged and returns false.
        /// </summary>
        public bool TestHostReachabled()
        {
            var ping = new Ping();

            var ip = _container.Settings.Communication.Local.IPs.FirstOrDefault();
            var reply = ping.Send(ip, 10000);

            if(reply.Status == IPStatus.Success)
            {
                return true;
            }

            _container.Monitor.Record($"{nameof(ClientGrub)} {nameof(TestHostReachabled)} {ip} {reply.Status}");

            return false;
        }


        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // Clearing _running first stops an in-flight pass from re-arming or logging, before
            // the timer is disposed, the client closed and the state reset to null.
            _running = false;
            _timer.Dispose();

            if (_socketClient != null)
            {
                CloseClient(_socketClient);
            }

            InternalSetConnected(null);
        }

          
    }
}
