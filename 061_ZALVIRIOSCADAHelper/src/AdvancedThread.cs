/*
 * Runs a delegate over and over on one dedicated background thread until it is stopped. The
 * constructors store either a parameterless action or an action with a parameter, together with a
 * period in milliseconds. Start raises the run flag and starts the thread. Execute then loops: it
 * invokes the action and waits out the period in slices of at most 500 ms. Stop clears the flag
 * and polls until the thread ends, and calls Abort once the stop timeout passes. A thread can be
 * started only once, so an instance cannot run again after Stop.
 */
using System;
using System.Threading;

namespace ZALVIRIO.SCADA.Helper
{
    public class AdvancedThread
    {
        /// <summary>
        /// True while the loop should keep running; Start sets it, and Stop and Abort clear it.
        /// </summary>
        private bool _abort = false;
        private readonly Thread _thread;
        private Action _action;
        private int _sleepTime;
        /// <summary>
        /// Slice length for long periods, so a cleared flag is noticed within about 500 ms.
        /// </summary>
        private readonly int _defalutSleepTime = 500;
        /// <summary>
        /// Seconds that Stop waits for the loop to end before it calls Abort.
        /// </summary>
        private int _stopTimeout;
        private Action<object> _action1;
        private object _parameter;
        /// <summary>
        /// Remaining 500 ms slices before the next run; the action runs only when this count
        /// reaches 0.
        /// </summary>
        private int _exeCount;
        public string Name { get; set; }
        public AdvancedThread(Action action, int sleepTime, int stopTimeout = 10)
        {
            this._action = action;
            this._sleepTime = sleepTime;
            this._stopTimeout = stopTimeout;
            this._thread = new Thread(Execute) { IsBackground = true };
        }
        /// <summary>
        /// Runs the action back to back (no sleep) on a thread of the given priority.
        /// </summary>
        public AdvancedThread(Action action, ThreadPriority priority, int stopTimeout = 10) : this(action, 0, stopTimeout)
        {
            this._thread.Priority = priority;
        }
        public AdvancedThread(Action<object> action, object parameter, int sleepTime, int stopTimeout = 10)
        {
            this._action1 = action;
            this._parameter = parameter;
            this._sleepTime = sleepTime;
            this._stopTimeout = stopTimeout;
            this._thread = new Thread(Execute) { IsBackground = true };
        }
        public void Start()
        {
            this._abort = true;
            this._thread.Start();
        }

        public void Stop()
        {
            this._abort = false;
            var startDt = DateTime.Now;
            _parameter = null;
            while (true)
            {
                var toDt = DateTime.Now;
                // Ends the wait as soon as the worker thread has finished.
                if (_thread?.IsAlive != true)
                {
                    break;
                }

                // Once more than _stopTimeout seconds have passed (over 10 s with the default),
                // the thread is aborted instead of waited on.
                if ((toDt - startDt).TotalSeconds > _stopTimeout)
                {
                    Abort();
                    break;
                }
                // Polls every 20 ms.
                Thread.Sleep(20);
            }
        }

        public int GetThreadId()
        {
            return _thread.ManagedThreadId;
        }
        public void Abort()
        {
            this._abort = false;
            // Any exception from the abort attempt is swallowed.
            try
            {
                if (_thread.IsAlive)
                {
                    _thread.Abort();
                }
            }
            catch
            {
            }
        }

        private void Execute()
        {
            // The loop runs only on the thread this instance created, and it stops once the flag
            // is cleared.
            while (_abort &&
                   Thread.CurrentThread.ManagedThreadId == _thread?.ManagedThreadId)
            {
                try
                {

                    if (_exeCount == 0)
                    {
                        // A failing action still waits out its period below, like a good run.
                        try
                        {
                            _action?.Invoke();
                            _action1?.Invoke(_parameter);
                        }
                        catch (Exception)
                        {
                        }
                        // Example: a period of 2000 ms gives 4 slices, so after four 500 ms sleeps
                        // the count is 0 and the action runs again. A period below 500 gives 0, so
                        // every pass runs the action after sleeping the period directly.
                        _exeCount = _sleepTime / _defalutSleepTime;
                        // A negative period divides to a negative count, which is clamped to 0
                        // here.
                        _exeCount = _exeCount < 0 ? 0 : _exeCount;
                    }
                    // A period of 0 or less skips sleeping entirely, so the action runs back to
                    // back.
                    if (_sleepTime > 0 && _sleepTime <= 500)
                    {
                        Thread.Sleep(_sleepTime);
                    }
                    else if (_sleepTime > 500)
                    {
                        Thread.Sleep(_defalutSleepTime);
                        _exeCount--;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
