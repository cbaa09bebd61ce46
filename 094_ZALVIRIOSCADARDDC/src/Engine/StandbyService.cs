/*
 * Runs the standby side of replication. A background thread waits until the primary answers a test
 * command, then subscribes to the primary's data and pulls an initial image. After that, a loop
 * thread repeatedly sends local reads to the primary and polls the subscription. Replies arrive on
 * the client's message event or in task continuations and are parked in a locked queue; the loop
 * thread later writes them locally with InternalWrite. Stop cancels pending commands, waits
 * briefly for the loop, flushes the queue, does one final pull and unsubscribes. The threads share
 * _running, _isImageOver, the queue and the reset event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket.Command;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    internal class StandbyService : IRDDCService
    {
        /// <summary>
        /// This marker goes in the Operation header of the loop's pulls, so their replies can be
        /// told apart from other pulls with the same handle and command.
        /// </summary>
        private const string StandbyService_LoopGetSubscribed = "StandbyService_LoopGetSubscribed";
        private readonly IClientGrub _clientGrub;
        private Thread _thread;
        private Thread _primaryServiceReachedTestThread;
        /// <summary>
        /// Set true by Start and false by Stop. Every thread and continuation checks it to stop
        /// working.
        /// </summary>
        private bool _running;

        public event EventHandler<ServiceOperationArgs> ServiceOperation;


        /// <summary>
        /// Raised only once per image read, with "ImageSyncCompleted", after the image result has
        /// been queued.
        /// </summary>
        private void FireServideOpetaion(string operation)
        {
            _container.Monitor.Record("StandbyService FireServideOpetaion");
            ServiceOperation?.Invoke(this, new ServiceOperationArgs(operation));
        }

        /// <summary>
        /// Stays false until the initial image read has finished, failed or found nothing to read.
        /// Until then Loop only sleeps. An ObjectDisposedException in ReadImage leaves it false.
        /// </summary>
        private bool _isImageOver;

        /// <summary>
        /// Starts signaled. Loop resets it at the top of each pass and sets it after its sleep, so
        /// Stop's wait returns once a pass completes, or at once if Loop never ran.
        /// </summary>
        private readonly AutoResetEvent _autoResetEvent;
        private readonly IContainer _container;

        /// <summary>
        /// The sleep between loop passes, in milliseconds. At 500 there are at most about two
        /// passes per second, plus the time the work takes.
        /// </summary>
        private int _internal = 500;

        #region IRddcService Members

        public bool IsConnected
        {
            get { return _clientGrub.IsConnected(); }
        }

        public ProjectState State
        {
            get { return ProjectState.Standby; }
        }

        public bool Running
        {
            get { return _running; }
        }

        #endregion

        public StandbyService(IClientGrub clientGrub,
            IBusinessHandle businessHandle,
            IContainer container)
        {
            _clientGrub = clientGrub;
            _autoResetEvent = new AutoResetEvent(true);
            _container = container;
        }

        private void HandleSubscribedMessage()
        {
        }

        /// <summary>
        /// A non-generic queue of received items. It is locked on itself for each enqueue and for
        /// each drain.
        /// </summary>
        private readonly Queue _porterQueue = new Queue();
        /// <summary>
        /// Created anew by each Start, then canceled and disposed by Stop. Its token is passed to
        /// the reachability test, the subscribe request and the image request.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Holds the id from the subscribe reply. LastReadSubscribe uses it only when it is
        /// positive.
        /// </summary>
        private int _subscribedId;

        /// <summary>
        /// Handles replies to the sends made by Loop. It does nothing once stopped or when a
        /// message has no headers.
        /// </summary>
        private void Client_MessageRecevied(object sender, SuperSocket.Message.MessageArgs e)
        {
            if (!_running)
            {
                return;
            }
            var headers = e.SocketMessage.Headers;
            if (headers == null)
            {
                return;
            }
            string handle, command;
            EngineHelper.TryGetHanlerValue(headers, out handle, out command);

            #region 订阅反馈消息

            // A loop pull reply is recognized by the Operation marker as well as its handle and
            // command. Its deserialization time is recorded, and the Data items are queued only
            // when the reply succeeded.
            if (IsLoopGetSubscribedHeaders(headers))
            {
                _container.Monitor.SubscribeRequest = DateTime.Now;
                var sw = Stopwatch.StartNew();
                var sm = e.AppMessage.GetObject<SubscribedMessage>();
                sw.Stop();
                _container.Monitor.ServicesMonitor.SerializeOrDeserializeObjectsTime = sw.ElapsedMilliseconds;

                if (sm != null && sm.Succeed && sm.Data != null)
                {
                    lock (_porterQueue)
                    {
                        foreach (Msg msg in sm.Data)
                        {
                            _porterQueue.Enqueue(msg);
                        }
                    }
                }
            }

            #endregion

            #region 服务调用反馈消息

            else if (handle == HandlerKeys.CallServiceHandle_Key && command == HandlerKeys.CallServiceCommand_Key)
            {
                // A reply to the local reads Loop sends. Blank content is skipped; otherwise
                // ResolvePackages with false turns it into items for the queue.
                _container.Monitor.ServiceRequest = DateTime.Now;

                string content = e.AppMessage.Content;
                if (!String.IsNullOrWhiteSpace(content))
                {
                    var objs = _container.BusinessHandle.ResolvePackages(content, false);
                    lock (_porterQueue)
                    {
                        foreach (var obj in objs)
                        {
                            _porterQueue.Enqueue(obj);
                        }
                    }
                }
            }

            #endregion
        }

        #region 循环读取消息

        private Dictionary<string, string> CreateHeaders_LoopGetSubscribed()
        {
            var headers = EngineHelper.CreateHandlerHeaders(HandlerKeys.PullSubscribeHandle_Key,
                HandlerKeys.PullSubscribeGetSubscribedMessageCommand_Key);
            headers["Operation"] = StandbyService_LoopGetSubscribed;
            return headers;
        }

        private bool IsLoopGetSubscribedHeaders(Dictionary<string, string> headers)
        {
            if (headers == null)
            {
                return false;
            }

            string handle, command;
            EngineHelper.TryGetHanlerValue(headers, out handle, out command);

            string operate;
            headers.TryGetValue("Operation", out operate);
            return HandlerKeys.PullSubscribeHandle_Key == handle &&
                   HandlerKeys.PullSubscribeGetSubscribedMessageCommand_Key == command &&
                   StandbyService_LoopGetSubscribed == operate;
        }

        /// <summary>
        /// Copies and empties the queue under a single lock, so an item enqueued at the same time
        /// lands in this batch or the next one and is not lost. An empty queue yields an empty
        /// array.
        /// </summary>
        private object[] TakePorterQueue()
        {
            object[] objs;
            lock (_porterQueue)
            {
                objs = new object[_porterQueue.Count];
                _porterQueue.CopyTo(objs, 0);
                _porterQueue.Clear();
            }

            return objs;
        }

        /// <summary>
        /// subId is the subscribe reply content. When it is null or empty, because there was no
        /// subscription or the subscribe failed, no subscription pull is sent.
        /// </summary>
        private void Loop(object subId)
        {
            while (_running)
            {
                _autoResetEvent.Reset();
                if (_isImageOver)
                {
                    if (_porterQueue.Count > 0)
                    {
                        // Queued items are written before any new read is sent, so data received
                        // from the primary is applied locally first.
                        _container.BusinessHandle.InternalWrite(TakePorterQueue());
                        Thread.Sleep(0);
                        if (_porterQueue.Count > 0)
                        {
                            // Drains again straight away while items keep arriving. This path
                            // skips the sleep and leaves the event reset, so Stop's wait lasts
                            // until a pass reaches its end.
                            continue;
                        }
                    }

                    bool reset = false;
                    List<string> contents;
                    // Passes false, whereas ReadImage passes true for the initial image.
                    contents = _container.BusinessHandle.InternalRead(reset);
                    if (contents?.Count > 0 && _running)
                    {
                        var serialStr = EngineHelper.TransferSerial(contents);
                        _clientGrub.Send(EngineHelper.CreateHandlerHeaders(HandlerKeys.CallServiceHandle_Key,
                                HandlerKeys.CallServiceCommand_Key),
                            serialStr,
                            AsyncCommandAction.Operation);
                    }

                    if (subId != null && subId.ToString().Length > 0 && _running)
                    {
                        _clientGrub.Send(CreateHeaders_LoopGetSubscribed(),
                            Convert.ToString(subId),
                            AsyncCommandAction.Operation);
                    }
                }

                Thread.Sleep(_internal);
                _autoResetEvent.Set();
            }
        }

        #endregion

        /// <summary>
        /// Runs the reachability test on a background thread so Start returns at once. The test
        /// result decides whether subscribing and the image read follow.
        /// </summary>
        private void StartPrimaryServiceReachedTest()
        {
            _primaryServiceReachedTestThread = new Thread(() =>
            {
                var val = PrimaryServiceReachedTest();
                StartReadSubscribe(val);
            })
            {
                IsBackground = true
            };
            _primaryServiceReachedTestThread.Start();
        }

        private void StartReadSubscribe(bool testResult)
        {
            // When the test gives up because the service stopped or the command was canceled, the
            // event is set so Stop does not wait for a loop that never starts.
            if (!testResult)
            {
                _autoResetEvent.Set();
                return;
            }

            try
            {
                // ReadImage is the callback. It runs on the subscribe continuation's thread, or
                // inline on this thread when there is nothing to subscribe. The catch covers
                // reading _cts.Token after Stop has disposed it.
                Subscribe(state => { ReadImage(state); });
            }
            catch (ObjectDisposedException)
            {
            }
        } 

        #region 服务开始逻辑

        public void Start()
        {
            _container.Monitor.Record("StandbyService Start");
            // _running is set before the handler is attached so incoming messages are accepted,
            // and _cts is created before the test thread reads its token.
            _running = true;
            _cts = new CancellationTokenSource();
            _clientGrub.MessageRecevied += Client_MessageRecevied;
            StartPrimaryServiceReachedTest();
        }

        /// <summary>
        /// Repeats until the primary answers the test command normally. It retries every 2000 ms
        /// while disconnected and every 200 ms after a reply that is neither normal nor canceled.
        /// It returns false on cancellation or once _running turns false.
        /// </summary>
        private bool PrimaryServiceReachedTest()
        {
            while (_running)
            {
                if (!_clientGrub.IsConnected())
                {
                    _container.Monitor.Debug("StandbyService PrimaryServiceReachedTest ClientGrub not connected");
                    Thread.Sleep(2000);
                    continue;
                }

                var result = EngineHelper.WaitResult(
                    _container
                        .CreateAsyncCommand(_clientGrub, true)
                        .Execute(
                            EngineHelper.CreatePrimaryServiceHeaders(HandlerKeys.
                                PrimaryServiceTest_Key),
                            null, AsyncCommandAction.Operation, _cts.Token));
                if (EngineHelper.IsNormalCommunication(result))
                {
                    return true;
                }

                if (result.Status == TaskStatus.Canceled ||
                    (result.Result != null && result.Result.ResponseState == ResponseState.Canceled))
                {
                    return false;
                }

                _container.Monitor.Record("测试连接服务端服务无响应，很快将重试");
                Thread.Sleep(200);
            }

            return false;
        }

        #region 订阅

        /// <summary>
        /// Sorts each entry into a pattern list, checking the rules in order. A "^" prefix means a
        /// regex, a "?" or "*" means a wildcard, and anything else is an exact object path. So
        /// "^A*" becomes a regex, "A?" a wildcard and "A.B" a path. Null entries are skipped, and
        /// each list is created on its first use.
        /// </summary>
        private void MergeSubSetting(PullSubSetting pullSubSetting, List<string> list)
        {
            if (list == null)
            {
                return;
            }

            foreach (string str in list)
            {
                if (str == null)
                {
                    continue;
                }

                if (str.StartsWith("^"))
                {
                    if (pullSubSetting.RegexPatterns == null)
                        pullSubSetting.RegexPatterns = new List<string>();
                    pullSubSetting.RegexPatterns.Add(str);
                }
                else if (str.Contains("?") || str.Contains("*"))
                {
                    if (pullSubSetting.WildCardPatterns == null)
                        pullSubSetting.WildCardPatterns = new List<string>();
                    pullSubSetting.WildCardPatterns.Add(str);
                }
                else
                {
                    if (pullSubSetting.ObjectPaths == null)
                        pullSubSetting.ObjectPaths = new List<string>();
                    pullSubSetting.ObjectPaths.Add(str);
                }
            }
        }

        /// <summary>
        /// The callback gets null when there are no subscribed paths or the request fails.
        /// Otherwise it gets the reply content, after that content has been stored in
        /// _subscribedId.
        /// </summary>
        private void Subscribe(TimerCallback callback)
        {
            var subscribedPaths = _container.BusinessHandle.GetSubscribedServices();
            if (subscribedPaths?.Count > 0)
            {
                var pullSubSetting = new PullSubSetting()
                {
                    Source = "RDDC",
                    DataCacheMode = DataCacheMode.None,
                    IsRddcSubClient = true
                };
                MergeSubSetting(pullSubSetting, subscribedPaths);
                var content = JsonHelper.JsonSerialize(pullSubSetting);
                _container
                    .CreateAsyncCommand(_clientGrub, false)
                    .Execute(
                        EngineHelper.CreateHandlerHeaders(HandlerKeys.PullSubscribeHandle_Key,
                            HandlerKeys.SubscribeCommand_Key),
                        content,
                        AsyncCommandAction.Operation,
                        _cts.Token)
                    .ContinueWith(task =>
                    {
                        _container.Monitor.Record("StandbyService Subscribe");
                        if (!EngineHelper.IsNormalCommunication(task))
                        {
                            EngineHelper.CatchTaskExceptionOrCanceled(task, _container.Monitor,
                                "StandbyService Subscribe Canceled");
                            callback?.Invoke(null);
                            return;
                        }

                        // A non-positive id only logs a warning and is still stored and passed on.
                        // Loop then polls with that id, for example "0", while LastReadSubscribe
                        // skips it.
                        int objValue = Convert.ToInt32(task.Result.Content);
                        if (objValue <= 0)
                        {
                            LoggerHelper.Warn("订阅无效，无法同步");
                        }

                        _subscribedId = objValue;
                        callback?.Invoke(task.Result.Content);
                    });
            }
            else
            {
                callback?.Invoke(null);
            }
        }

        #endregion

        #region 图像的读

        /// <summary>
        /// Starts the Loop thread first, which idles until _isImageOver is set. A null
        /// subscribedContent gives SubscribedId 0 through Convert.ToInt32.
        /// </summary>
        private void ReadImage(object subscribedContent)
        {
            try
            {
                _container.Monitor.Record("StandbyService ReadImage Start");
                _isImageOver = false;
                _thread = new Thread(Loop) { IsBackground = true };
                _thread.Start(subscribedContent);

                // Starts a session if none is running. If RddcSession is still null afterwards,
                // the assignment below throws, and the general catch sets _isImageOver so Loop
                // still does its work.
                if (_container.RddcSession == null || !_container.RddcSession.Running)
                {
                    _container.Monitor.Record(
                        $"{"ServiceManager"} {"ReadImage"}从机读取服务时无会话，在此建立会话");
                    (_container.ServiceManager as ServiceManager)?.StartSession();
                }

                _container.RddcSession.SubscribedId = Convert.ToInt32(subscribedContent);

                List<string> contents;
                contents = _container.BusinessHandle.InternalRead(true);
                if (contents?.Count > 0)
                {
                    var serialStr = EngineHelper.TransferSerial(contents);
                    _container
                        .CreateAsyncCommand(_clientGrub, false)
                        .Execute(
                            EngineHelper.CreateHandlerHeaders(HandlerKeys.CallServiceHandle_Key,
                                HandlerKeys.ReadImageCommand_Key),
                            serialStr,
                            AsyncCommandAction.Operation,
                            _cts.Token)
                        .ContinueWith(task =>
                        {
                            _container.Monitor.Record("StandbyService ReadImage Start 2");

                            if (!EngineHelper.IsNormalCommunication(task))
                            {
                                EngineHelper.CatchTaskExceptionOrCanceled(task,_container.Monitor,
                                    "StandbyService ReadImage Canceled");
                            }
                            else
                            {
                                // _running is checked before queuing and again before raising the
                                // event, so a service stopped midway neither enqueues items nor
                                // reports completion.
                                if (!_running)
                                {
                                    return;
                                }

                                IEnumerable objs =
                                    _container.BusinessHandle.ResolvePackages(task.Result.Content, true);
                                lock (_porterQueue)
                                {
                                    foreach (object obj in objs)
                                    {
                                        _porterQueue.Enqueue(obj);
                                    }
                                }

                                if (!_running)
                                {
                                    return;
                                }

                                FireServideOpetaion("ImageSyncCompleted");
                            }

                            // This is also reached when the request fails, so Loop begins its
                            // regular work even without an image. A return above skips it.
                            _isImageOver = true;
                        });
                }
                else
                {
                    _isImageOver = true;
                }
            }
            catch (ObjectDisposedException dispose)
            {
                _container.Monitor.Record($"ObjectDisposedException {dispose.ToString()}");
            }
            catch (Exception e)
            {
                _isImageOver = true;
                _container.Monitor.Record($"_container.RddcSession:{_container.RddcSession == null} " + e.ToString());
            }
        }

        /// <summary>
        /// Makes one final pull and waits for it. It carries no Operation marker and _running is
        /// already false, so Client_MessageRecevied ignores the reply and the data is written
        /// straight to the business handle. No token is passed, since _cts is already canceled when
        /// Stop calls this.
        /// </summary>
        private void LastReadSubscribe()
        {
            if (_clientGrub.IsConnected() && _subscribedId > 0)
            {
                var getSubscribedTask =
                    EngineHelper.WaitResult(
                        _container
                            .CreateAsyncCommand(_clientGrub, false)
                            .Execute(
                                EngineHelper.CreateHandlerHeaders(HandlerKeys.PullSubscribeHandle_Key,
                                    HandlerKeys.PullSubscribeGetSubscribedMessageCommand_Key),
                                Convert.ToString(_subscribedId),
                                AsyncCommandAction.Operation));

                if (EngineHelper.IsNormalCommunication(getSubscribedTask))
                {
                    var sm = Newtonsoft.Json.JsonConvert.DeserializeObject<SubscribedMessage>(getSubscribedTask.Result.Content);
                    if (sm != null && sm.Succeed && sm.Data != null)
                    {
                        _container.BusinessHandle.InternalWrite(sm.Data);
                    }
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Calling Stop twice is harmless: the second call returns at once because _running is
        /// already false.
        /// </summary>
        public void Stop()
        {
            if (!_running)
            {
                return;
            }

            _running = false;

            _cts.Cancel();
            // Waits up to 5000 ms for Loop to finish its current pass. After a timeout Stop
            // carries on anyway.
            _autoResetEvent.WaitOne(5000);
            // Items still queued, from Client_MessageRecevied or the image read, are written here
            // so they are not dropped.
            object[] pending = TakePorterQueue();
            if (pending.Length > 0)
            {
                _container.BusinessHandle.InternalWrite(pending);
            }
            IRddcSession session = _container.RddcSession;
            // The final pull and the unsubscribe happen only when a session holds a positive id.
            // Resetting SubscribedId to 0 makes a later stop skip this step.
            if (_clientGrub.IsConnected() && session != null && session.SubscribedId > 0)
            {
                LastReadSubscribe();
                _clientGrub.Send(EngineHelper.CreateHandlerHeaders(HandlerKeys.PullSubscribeHandle_Key,
                        HandlerKeys.PullSubscribeUnSubscribeCommand_Key),
                    Convert.ToString(session.SubscribedId),
                    AsyncCommandAction.Operation);
                session.SubscribedId = 0;
            }

            // The handler is detached only at the end, but it has ignored messages since _running
            // turned false.
            _clientGrub.MessageRecevied -= Client_MessageRecevied;
            _cts.Dispose();
        }
    }
}
