/*
 * Runs work on new dedicated background threads rather than the thread pool and exposes the
 * outcome as a Task, and offers a timer-based delay. Each task is completed through a
 * TaskCompletionSource set by the worker thread or the timer.
 */
using ZALVIRIO.SCADA.Common.Helper;
using System;
using System.Threading.Tasks;
using System.Timers;

namespace ZALVIRIO.SCADA.Helper
{
    public class TaskEx
    {
        public static Task Run(Action action)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            // A new thread is created for each call; as a background thread, it does not keep the
            // process alive.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                try
                {
                    action();
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    // An exception fails the returned task instead of going unhandled on the
                    // thread.
                    tcs.SetException(e);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return tcs.Task;
        }

        /// <summary>
        /// 线程技术无限等待 TaskCompletionSource
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="function"></param>
        /// <returns></returns>
        public static Task<TResult> Run<TResult>(Func<TResult> function)
        {
            TaskCompletionSource<TResult> tcs = new TaskCompletionSource<TResult>();
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                try
                {
                    // The result is set only if the function returns normally.
                    tcs.SetResult(function());
                }
                catch (Exception e)
                {

                    tcs.SetException(e);
                }

            });
            thread.IsBackground = true;
            thread.Start();
            return tcs.Task;
        }

        public static Task Delay(int milliseconds)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            // One-shot timer; an interval of 0 or less makes the constructor throw.
            Timer timer = new Timer(milliseconds) { AutoReset = false };
            timer.Elapsed += delegate
            {
                // The timer disposes itself before completing the task.
                timer.Dispose();
                tcs.SetResult(null);
            };
            timer.Start();
            return tcs.Task;
        }

    }
}
