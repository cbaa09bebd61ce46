/*
 * Retry policy contract: enabled flag, configured Count and Interval, a read-only RetryCount,
 * stuff and log scripts, CanExcute and Excute, a Start/Stop lifecycle and Clone from another
 * IRetry.
 */
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Program.Retry;

namespace ZALVIRIO.SCADA.Program
{
    public interface IRetry : IBaseObject, IJsonSerialize
    {
        bool Enabled { get; set; }

        int Count { get; set; }
        int RetryCount { get; }
        int Interval { get; set; }
        string LogScript { get; set; }
        string StuffScript { get; set; }
        bool CanExcute();

        void Excute();

        void Start();
        void Stop();

        void Clone(IRetry retry);

    }
}
