using System;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    /// <summary>
    /// Dispatches the tag's current value every Interval ms, from AbsTime when IsUseAbsTime,
    /// else from the project's start.
    /// </summary>
    public class TimerDispatcher : IDispatcher
    {
        readonly IProject _project = ServerHostManager.GetServerHost().Project;
        private readonly DispatcherSetting _setting;
        private Action<DispatchValue> _action;
        private PreciseTimer _timer;

        public DispatcherPattern Pattern => DispatcherPattern.Timing;
        public ITag Tag { get; set; }

        public TimerDispatcher(DispatcherSetting setting, string tagPath)
        {
            _setting = setting;
            if (_project.Objects.TryGetValue(tagPath, out var obj))
                Tag = obj as ITag;
        }

        public void Register(Action<DispatchValue> action)
        {
            _action = action;
            if (Tag == null || _timer != null)
                return;
            var start = _setting.IsUseAbsTime ? _setting.AbsTime : _project.StartTime;
            _timer = new PreciseTimer(_setting.Interval, start, Tick);
        }

        private void Tick(DateTime time)
        {
            try
            {
                Invoke(new DispatchValue
                {
                    TriggerTime = time,
                    TagPath = Tag.FullName,
                    Vale = Tag.Value,
                    TimeStamp = Tag.TimeStamp,
                    QualityStamp = Tag.QualityStamp
                });
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        public bool Check(out DispatchValue dispatchValue)
        {
            dispatchValue = null;
            return false;
        }

        public void Invoke(DispatchValue dispatchValue)
        {
            _action?.Invoke(dispatchValue);
        }

        public void Stop()
        {
            _timer?.Stop();
            _timer = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
