using System;
using System.ComponentModel;
using System.Threading;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Types
{
    /// <summary>
    /// ISynchronizeInvoke over a SynchronizationContext, so that events can be marshalled to the thread that created
    /// the session (a UI thread, for instance).
    /// </summary>
    public class SynchronizeInvokeBridge : ISynchronizeInvoke
    {
        private readonly SynchronizationContext _context;
        private readonly Thread _contextThread = Thread.CurrentThread;

        public SynchronizeInvokeBridge(SynchronizationContext context)
        {
            _context = context;
        }

        public bool InvokeRequired
        {
            get { return Thread.CurrentThread != _contextThread; }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            var result = new Result();
            _context.Post(state =>
            {
                try { result.Value = method.DynamicInvoke(args); }
                catch (Exception ex) { result.Error = ex; }
                result.Complete();
            }, null);
            return result;
        }

        public object EndInvoke(IAsyncResult result)
        {
            var r = (Result)result;
            r.AsyncWaitHandle.WaitOne();
            if (r.Error != null)
                throw r.Error;
            return r.Value;
        }

        public object Invoke(Delegate method, object[] args)
        {
            if (!InvokeRequired)
                return method.DynamicInvoke(args);
            object value = null;
            Exception error = null;
            _context.Send(state =>
            {
                try { value = method.DynamicInvoke(args); }
                catch (Exception ex) { error = ex; }
            }, null);
            if (error != null)
                throw error;
            return value;
        }

        private sealed class Result : IAsyncResult
        {
            private readonly ManualResetEvent _done = new ManualResetEvent(false);
            internal object Value;
            internal Exception Error;

            internal void Complete() { IsCompleted = true; _done.Set(); }

            public object AsyncState { get { return null; } }
            public WaitHandle AsyncWaitHandle { get { return _done; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get; private set; }
        }
    }
}
