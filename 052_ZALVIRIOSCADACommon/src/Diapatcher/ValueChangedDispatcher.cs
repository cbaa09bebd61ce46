/*
 * Sends a tag's value to a registered callback when the value changes. Register stores the
 * callback and starts the dispatcher. Changes then arrive either from the tag's ValueChanged event
 * or from Check calls that compare the tag against the last dispatched value. CheckValue applies
 * the project-running rule and the dead zone before Invoke builds the DispatchValue.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    public class ValueChangedDispatcher : IDispatcher
    {
        readonly IProject _project = ServerHostManager.GetServerHost().Project;
        public DispatcherPattern Pattern => DispatcherPattern.Changed;
        public ITag Tag { get; set; }

        private Action<DispatchValue> _action;
        private bool _isRun;
        private double _deadZone;
        private object _lastValue;
        private bool _isUseEvent;

        public ValueChangedDispatcher(DispatcherSetting setting, string tagPath, bool isUseEvent = false)
        {
            _isUseEvent = isUseEvent;
            _deadZone = setting.DeadZone;
            // An unknown path leaves Tag null, so Run later refuses to start.
            if (!_project.Objects.ContainsKey(tagPath))
                return;
            Tag = _project.Objects[tagPath] as ITag;
        }

        private void CheckValue()
        {
            if (ServerHostManager.GetServerHost().Project.Status != ControllerStatus.Running)
            {
                return;
            }
            //死区不为0且是实体点或数据点
            if ((_deadZone != 0) && Tag is IRealTag && !(Tag.Value is DateTime))
            {
                // Example: with a dead zone of 0.5 and a last value of 10.0, a value of 10.3
                // differs by 0.3 and is skipped without updating the last value. A later 10.6
                // differs by 0.6 and is dispatched, so small steps add up.
                if (Math.Abs(Convert.ToDouble(Tag.Value) - Convert.ToDouble(_lastValue)) >= _deadZone)
                {
                    Invoke();
                    _lastValue = Tag.Value;
                }
            }
            else
            {
                Invoke();
                _lastValue = Tag.Value;
            }
        }

        public void Invoke()
        {
            var dispatchValue = new DispatchValue()
            {
                TriggerTime = DateTime.Now,
                TagPath = Tag.FullName,
                Vale = Tag.Value,
                TimeStamp = Tag.TimeStamp,
                QualityStamp = Tag.QualityStamp
            };
            _action.Invoke(dispatchValue);
        }

        public void Register(Action<DispatchValue> action)
        {
            _action = action;
            Run(_project.StartTime);
        }

        public bool Run(DateTime time)
        {
            // Returns false when there is no tag, no callback, or the dispatcher is already
            // running; a second Register therefore replaces the callback without restarting.
            if (Tag == null || _action == null || _isRun)
            {
                return false;
            }
            _lastValue = Tag.Value;
            if (_isUseEvent)
                Tag.ValueChanged += TagValueChanged;
            _isRun = true;
            return true;
        }

        private void TagValueChanged(object sender, TagChangedEventArgs e)
        {
            try
            {
                if (e.EventType == ValueChangedType.DriverValueChanged || e.EventType == ValueChangedType.UpdateValueChanged)
                {
                    // Driver and update events dispatch only when the value actually differs;
                    // other event types always go to CheckValue.
                    if (!Equals(e.Value, e.OldValue))
                        CheckValue();
                }
                else
                {
                    CheckValue();
                }
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        public void Stop()
        {
            // Dispose only unhooks the event; clearing _isRun here lets Run start again.
            Dispose();
            _isRun = false;
        }

        public void Dispose()
        {
            if (_isUseEvent && Tag != null)
            {
                Tag.ValueChanged -= TagValueChanged;
            }
        }

        public bool Check(out DispatchValue dispatchValue)
        {
            dispatchValue = null;
            // Acts only in polling mode. The result is always false and dispatchValue is always
            // null, because dispatch goes through the callback.
            if (_isRun && !_isUseEvent)
            {
                if (!Equals(_lastValue, Tag.Value))
                {
                    CheckValue();
                }
            }
            return false;
        }

        public void Invoke(DispatchValue dispatchValue)
        {
           
        }
    }
}
