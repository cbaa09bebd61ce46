/*
 * Disposable dispatcher tied to one settable tag and a fixed pattern. Check yields a bool and a
 * DispatchValue through out, and Invoke accepts that value.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    public interface IDispatcher : IDisposable
    {
        DispatcherPattern Pattern { get; }
        ITag Tag { get; set; }
        void Register(Action<DispatchValue> action);
        bool Check(out DispatchValue dispatchValue);
        void Invoke(DispatchValue dispatchValue);
        void Stop();
    }
}
