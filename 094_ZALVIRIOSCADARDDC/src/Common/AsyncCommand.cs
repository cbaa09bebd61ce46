/*
 * Sends one request over a socket client and turns the matching reply into a task result,
 * resending and timing out as needed. Execute adds a new Id header to the caller's header
 * dictionary, and a Base header for Operation commands. It then subscribes to the client's message
 * event, starts a one-shot timer and sends on a worker task. Replies are matched by Id: for
 * Operation commands a Base_ACK reply only restarts the clock with OperationTimeout, and any other
 * matching reply completes the task as NormalAck. The timer path ends with ConnectTimeout or
 * OperationTimeout and the token path with Canceled; each completion path checks the task under
 * _lock, so the first one wins.
 */
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket.Command;
using ZALVIRIO.SCADA.SuperSocket.Message;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    /// <summary>
    /// Holds the state of one outstanding request; a second call to Execute replaces the Id,
    /// headers, timer and task source of the first.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        public string Id { get; private set; }
        public bool RetrySend { get; set; }

        public AsyncCommandAction CommandAction { get; set; }
        public IClientGrub SocketClient { get; set; }
        public Dictionary<string, string> Headers { get; private set; }
        public string Content { get; private set; }

        /// <summary>
        /// Completed by whichever of the reply, timeout or cancel paths takes _lock first and finds
        /// it still incomplete; an already-cancelled token sets it canceled inside Execute instead.
        /// </summary>
        private TaskCompletionSource<ResponseContent> _taskCompletionSource;

        /// <summary>
        /// One-shot timer with period -1; TimeoutCallback re-arms it after every tick until the
        /// deadline passes.
        /// </summary>
        private Timer _timer;

        private CancellationToken? _token;
        private string _tempRecord = null;

        /// <summary>
        /// _startTime and _timeout together form the deadline; they start as now and ConnectTimeout
        /// and move to now and OperationTimeout on the first Base_ACK.
        /// </summary>
        private DateTime _startTime;

        private int _timeout;

        /// <summary>
        /// Milliseconds between timer ticks; with the 2000 and 30000 defaults there are roughly 14
        /// ticks that may resend before the tick that reports the timeout.
        /// </summary>
        public int RetryInterval { get; set; } = 2000;
        public int ConnectTimeout { get; set; } = 30000;
        public int OperationTimeout { get; set; } = 30000;

        private readonly object _lock = new object();
        /// <summary>
        /// Set by the first Base_ACK; it decides whether a timeout is reported as OperationTimeout
        /// or ConnectTimeout.
        /// </summary>
        private bool _base_Acked;

        public AsyncCommand()
        {           
        }

        /// <summary>
        /// SocketClient and headers must be non-null; the headers dictionary is changed in place
        /// and stripped again when the request finishes. With a token that is already cancelled,
        /// the method returns a canceled task without touching headers or sending anything.
        /// </summary>
        public Task<ResponseContent> Execute(Dictionary<string, string> headers, string content, AsyncCommandAction communicationAction, CancellationToken? token)
        {
            Check.NotNull(SocketClient, nameof(SocketClient));
            Check.NotNull(headers, nameof(headers));
            this.CommandAction = communicationAction;
            _token = token;
            _taskCompletionSource = new TaskCompletionSource<ResponseContent>();
            if(_token != null)
            {
                if(_token.Value.IsCancellationRequested)
                {
                    _taskCompletionSource.SetCanceled();
                    return _taskCompletionSource.Task;
                }
                _token.Value.Register(CancelCallback);
            }
            // Runs before the handler is attached and before sending, so replies are compared
            // against the new Id and the sent headers carry it.
            this.DecorateAndRecord(headers);

            SocketClient.MessageRecevied += SocketServer_MessageRecevied;

            this.Content = content;

            this._tempRecord = $"Header:{headers.GetHeadersDisplay()} Content:{content} Timeout:{_timeout}" + Environment.NewLine + new System.Diagnostics.StackTrace().ToString();

            // The first tick comes after RetryInterval and the timer does not repeat by itself.
            _timer = new Timer(TimeoutCallback, null, RetryInterval, -1);
            // Sending on a worker task lets Execute hand back the pending task at once.
            Task.Factory.StartNew(() =>
            {
                this.SocketClient.Send(headers, content, CommandAction);
            });

            return _taskCompletionSource.Task;
        }

        /// <summary>
        /// Resets the deadline to ConnectTimeout and clears the ack flag, then stamps a new Guid Id
        /// into the dictionary and keeps a reference to it for resends.
        /// </summary>
        private void DecorateAndRecord(Dictionary<string, string> headers)
        {
            this._timeout = ConnectTimeout;
            this._startTime = DateTime.Now;
            this._base_Acked = false;
            if (CommandAction == AsyncCommandAction.Operation)
            {
                headers["Base"] = NameHelper.GRUBTEST;
            }
            this.Id = Guid.NewGuid().ToString();
            headers["Id"] = Id;
            this.Headers = headers;
        }

        /// <summary>
        /// Removes the keys the request added, plus any Base_ACK, from the same dictionary the
        /// caller passed in.
        /// </summary>
        private void UnDecorateAndRecord(Dictionary<string, string> headers)
        {

            if (CommandAction == AsyncCommandAction.Operation)
            {
                headers.Remove("Base");
            }
            headers.Remove("Base_ACK");
            headers.Remove("Id");
        }

        /// <summary>
        /// Finishes through a normal result with state Canceled, not a canceled task, unlike the
        /// early check in Execute; it stops the timer and detaches the handler first.
        /// </summary>
        private void CancelCallback()
        {                        
            Task.Factory.StartNew(() =>
            {
                lock (_lock)
                {
                    if (_taskCompletionSource.Task.IsCompleted)
                    {                        
                        return;
                    }                    
                    this._timer.Dispose();
                    SocketClient.MessageRecevied -= SocketServer_MessageRecevied;
                    this.UnDecorateAndRecord(this.Headers);
                    this._taskCompletionSource.SetResult(new ResponseContent(ResponseState.Canceled));
                }
            });
        }

        /// <summary>
        /// Example with the defaults: at 2000 ms elapsed, which is under 30000, it resends if
        /// RetrySend is set and re-arms; the first tick at or past 30000 ms ends the request
        /// instead.
        /// </summary>
        private void TimeoutCallback(object state)
        {
            if ((DateTime.Now - this._startTime).TotalMilliseconds < _timeout)
            {
                if (RetrySend)
                {
                    lock (_lock)
                    {
                        if (_taskCompletionSource.Task.IsCompleted)
                        {                            
                            return;
                        }
                        this.SocketClient.Send(this.Headers, this.Content, this.CommandAction);
                    }
                }
                // The timer may already have been disposed by a reply or cancel path; the
                // ObjectDisposedException is swallowed because that request is finished.
                try
                {
                    _timer.Change(RetryInterval, -1);
                }
                catch (ObjectDisposedException)
                {
                }
            }
            else
            {
                this._timer.Dispose();
                Task.Factory.StartNew(() =>
                {
                    lock (_lock)
                    {
                        if (_taskCompletionSource.Task.IsCompleted)
                        {
                            return;
                        }
                        this.UnDecorateAndRecord(this.Headers);
                        SocketClient.MessageRecevied -= SocketServer_MessageRecevied;
                        // A Base_ACK seen means the connection was made and only the operation ran
                        // out of time, so the two timeout states are told apart here.
                        this._taskCompletionSource.SetResult(new ResponseContent(_base_Acked ? ResponseState.OperationTimeout : ResponseState.ConnectTimeout));
                    }
                });                
            }
        }

        /// <summary>
        /// Messages with another Id or without headers are ignored. For Operation commands only the
        /// first Base_ACK restarts the clock and later ones are dropped; any other matching message
        /// completes the task with its headers and content.
        /// </summary>
        private void SocketServer_MessageRecevied(object sender, ZALVIRIO.SCADA.SuperSocket.Message.MessageArgs e)
        {
            var headers = ((MessageEventArgs)e).SocketMessage.Headers;            
            if (headers != null && headers.TryGetValue("Id", out string id) && id == this.Id)
            {
                if (this.CommandAction == AsyncCommandAction.Operation && headers.TryGetValue("Base_ACK", out string baseValue))
                {
                    if (!_base_Acked)
                    {
                        _base_Acked = true;
                        this._startTime = DateTime.Now;
                        this._timeout = OperationTimeout;
                    }
                    return;
                }                
                this._timer.Dispose();
                this.UnDecorateAndRecord(this.Headers);
                Task.Factory.StartNew(() =>
                {
                    lock (_lock)
                    {
                        if (_taskCompletionSource.Task.IsCompleted)
                        {
                            return;
                        }                        
                        SocketClient.MessageRecevied -= SocketServer_MessageRecevied;
                        ResponseContent content = new ResponseContent(headers, e.AppMessage.Content, ResponseState.NormalAck);
                        _taskCompletionSource.SetResult(content);
                    }
                });
                                
            }
        }
    }
}
