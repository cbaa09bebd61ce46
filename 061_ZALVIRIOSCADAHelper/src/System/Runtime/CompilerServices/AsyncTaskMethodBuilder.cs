/*
 * Supplies the builder used by async methods that return Task, backed by a TaskCompletionSource.
 */
using System;
using System.Threading.Tasks;

namespace System.Runtime.CompilerServices
{
    internal struct AsyncTaskMethodBuilder
    {
        /// <summary>
        /// Create must be used; a default instance has no completion source, and its Task throws.
        /// </summary>
        public static AsyncTaskMethodBuilder Create()
        {
            var result = new AsyncTaskMethodBuilder();
            result.tcs = new TaskCompletionSource<object>();
            return result;
        }
        public Task Task => tcs.Task;
        TaskCompletionSource<object> tcs;
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            // Runs the state machine synchronously on the calling thread up to its first pause.
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
        /// <summary>
        /// Completes the task; a second SetResult or SetException throws.
        /// </summary>
        public void SetResult()
        {
            tcs.SetResult(null);
        }
        public void SetException(Exception exception)
        {
            tcs.SetException(exception);
        }

    }
}
