using System;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// Counts the messages a link's client drops and logs the count once a minute while it grows.
    /// </summary>
    public class OutPutAbandonLog : IDisposable
    {
        private readonly string _name;
        private long _count;
        private long _lastCount;
        private Timer _timer;

        public OutPutAbandonLog(string name, object client)
        {
            _name = name;
            _timer = new Timer(Output, null, 60000, 60000);
        }

        public long AbandonCount => Interlocked.Read(ref _count);

        public void AddAbandonCount()
        {
            Interlocked.Increment(ref _count);
        }

        private void Output(object state)
        {
            var count = AbandonCount;
            if (count == _lastCount)
            {
                return;
            }
            Logger.Warn($"{_name} abandoned messages: {count - _lastCount} (total {count})");
            _lastCount = count;
        }

        public void Dispose()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
