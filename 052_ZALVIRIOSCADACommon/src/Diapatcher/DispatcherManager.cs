using System.Collections.Concurrent;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    /// <summary>
    /// The project's dispatchers; Stop stops them all.
    /// </summary>
    public class DispatcherManager
    {
        public ConcurrentBag<IDispatcher> Dispatchers { get; } = new ConcurrentBag<IDispatcher>();

        public void Stop()
        {
            while (Dispatchers.TryTake(out var dispatcher))
                dispatcher.Stop();
        }
    }
}
