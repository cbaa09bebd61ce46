/*
 * Declares internal interfaces with the names and members of the framework's async state machine
 * and awaiter contracts, visible only within this assembly.
 */
namespace System.Runtime.CompilerServices
{
    internal interface IAsyncStateMachine
    {
        void MoveNext();
        void SetStateMachine(IAsyncStateMachine stateMachine);
    }

    internal interface ICriticalNotifyCompletion : INotifyCompletion
    {
        [System.Security.SecurityCritical]
        void UnsafeOnCompleted(Action continuation);
    }

    internal interface INotifyCompletion
    {
        void OnCompleted(Action continuation);
    }
}
