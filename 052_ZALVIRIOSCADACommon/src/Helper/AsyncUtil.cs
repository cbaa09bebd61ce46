/*
 * Starts an action on a thread-pool task and routes any exception it throws to an optional
 * handler. The shorter overloads fill in TaskCreationOptions.None and a null handler, then pass
 * control to one of the two full overloads: one for plain actions and one that passes a state
 * object.
 */
#region

using System;
using System.Threading.Tasks;

#endregion

namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class AsyncUtil
    {
        public static Task AsyncRun(
            Action task)
        {
            return AsyncRun(task, TaskCreationOptions.None);
        }

        public static Task AsyncRun(
            Action task,
            TaskCreationOptions taskOption)
        {
            return AsyncRun(task, taskOption, null);
        }

        public static Task AsyncRun(
            Action task,
            Action<Exception> exceptionHandler)
        {
            return AsyncRun(task, TaskCreationOptions.None, exceptionHandler);
        }

        public static Task AsyncRun(
            Action task,
            TaskCreationOptions taskOption,
            Action<Exception> exceptionHandler)
        {
            // The returned task is the OnlyOnFaulted continuation, not the work itself. When the
            // action succeeds the continuation is canceled, so awaiting the result throws
            // TaskCanceledException. On failure the handler receives the task's
            // AggregateException.
            return Task.Factory.StartNew(task, taskOption).ContinueWith(
                t =>
                {
                    exceptionHandler?.Invoke(t.Exception);
                },
                TaskContinuationOptions.OnlyOnFaulted);
        }

        public static Task AsyncRun(
            Action<object> task,
            object state)
        {
            return AsyncRun(task, state, TaskCreationOptions.None);
        }

        public static Task AsyncRun(
            Action<object> task,
            object state,
            TaskCreationOptions taskOption)
        {
            return AsyncRun(task, state, taskOption, null);
        }

        public static Task AsyncRun(
            Action<object> task,
            object state,
            Action<Exception> exceptionHandler)
        {
            return AsyncRun(task, state, TaskCreationOptions.None, exceptionHandler);
        }

        public static Task AsyncRun(
            Action<object> task,
            object state,
            TaskCreationOptions taskOption,
            Action<Exception> exceptionHandler)
        {
            // Same shape as the plain overload; state is handed to the action as its only
            // argument.
            return Task.Factory.StartNew(task, state, taskOption).ContinueWith(
                t =>
                {
                    exceptionHandler?.Invoke(t.Exception);
                },
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
