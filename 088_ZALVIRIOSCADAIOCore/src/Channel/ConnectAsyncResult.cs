using System;
using System.Threading;

namespace ZALVIRIO.SCADA.IOCore.Channel
{
    /// <summary>
    /// Completed result handed to a channel's open callback. AsyncState is the callers' object[]
    /// {result, state}; a result wrapped in another ConnectAsyncResult hands on the inner state.
    /// </summary>
    public class ConnectAsyncResult : IAsyncResult
    {
        private ManualResetEvent _waitHandle;

        public ConnectAsyncResult(object asyncState)
        {
            AsyncState = asyncState is IAsyncResult inner ? inner.AsyncState : asyncState;
        }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle => _waitHandle ?? (_waitHandle = new ManualResetEvent(true));

        public bool CompletedSynchronously => true;

        public bool IsCompleted => true;
    }
}
